// GARRILIX_ の名前は ELEZ_ と同じ型（同じオブジェクトが両方の名前で渡される）
global using GARRILIX_Menu = ELEZ_Menu;
global using GARRILIX_Dialog = ELEZ_Dialog;
global using GARRILIX_ButtonAction = ELEZ_ButtonAction;
global using GARRILIX_ButtonGroup = ELEZ_ButtonGroup;
global using GARRILIX_Button = ELEZ_Button;
