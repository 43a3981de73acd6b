// Issue 13: the picture book from the title: the unlocked animals, an animal's detail page, back to the title.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Walks from the title into the picture book, opens the first animal's detail page, cycles its
/// model levels and backs out to the title, checking the menus and texts at each step.
/// </summary>
public class BookTests : GameTest
{
	[Fact]
	public void TheBookShowsUnlockedAnimalsAndATapOpensTheirDetail()
	{
		BootToTitle();
		Press("Book", 3f);
		Animal_Book[] aBooks = Object.FindObjectsOfType(typeof(Animal_Book)).Cast<Animal_Book>().ToArray();
		// Compared as sorted ID lists, so the order in which the book objects are found does not
		// matter.
		Assert.Equal(Animals.GetAnimals().Where(zAnimal => zAnimal.IsUnlocked()).Select(zAnimal => zAnimal.ID).OrderBy(zID => zID), aBooks.Select(zBook => zBook.AnimalID).OrderBy(zID => zID));

		// a tap on the animal, as the camera sees it
		Tap(OnScreen(Camera.main, aBooks[0].transform.position));
		EngineHost.Run(2f);
		Menu_BookDetail aDetail = Menu<Menu_BookDetail>("Menu_BookDetail");
		Assert.True(aDetail.IsBoot());
		Assert.Equal(PictureBooks.GetDescription(aBooks[0].AnimalID), aDetail.Description.Text);
		Assert.Equal(GameStrings.GetString("Book_Information3"), aDetail.Information1.Text);
		Assert.False(aDetail.UILevel_001.IsHidden());
		Press("ChangeModel");
		Assert.False(aDetail.UILevel_002.IsHidden());
		Assert.True(aDetail.UILevel_001.IsHidden());
		// This and the next press make three in all, after which level one shows again, so the
		// test expects the models to cycle in threes.
		Press("ChangeModel");
		Press("ChangeModel");
		Assert.False(aDetail.UILevel_001.IsHidden());
		Assert.True(aDetail.Leaf_lv2.IsHidden());

		Press("Back");
		Assert.False(aDetail.IsBoot());
		Assert.True(IsOpen("Menu_Book"));
		Press("Back", 4f);
		Assert.Equal(Game.Scene.TITLE, SceneManager.GetCurrentScene());
		Assert.True(IsOpen("Menu_Title"));
		AssertNoExceptions();
	}
}
