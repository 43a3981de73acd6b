/*
 * Builds and tears down the playable map for a battle, and exposes the marker transforms found in
 * it. Load and Release wrap coroutines so a caller can yield on them. Load either reactivates the
 * children that Release switched off, when the same map ID comes back, or runs ChangeMap.
 * ChangeMap loads the route scene and the map prefab, then wires up ground colliders and the goal,
 * halfway and crystal markers. After either path, LoadProcess attaches a Grid and a fresh UnitBase
 * to each object tagged Grid and hides the grids, which SetVisibleGrids later shows with materials
 * picked from each grid's deployment state.
 */
using UnityEngine;
using System.Collections;

public class MapManager : MonoBehaviour
{
    public const int ID_TITLE = 1;

    /// <summary>
    /// Map ID of the last ChangeMap. Awake resets it to zero, so a first Load with any nonzero ID
    /// takes the full load path.
    /// </summary>
    static int sCurrentMapID;
    /// <summary>
    /// Transform of the MapManager, set in Awake and shared statically. Its direct children are
    /// what Release deactivates and what a same-ID Load reactivates.
    /// </summary>
    static Transform sTransform = null;

    /// <summary>
    /// Objects tagged Grid, gathered at the end of each LoadProcess. SetVisibleGrids walks this
    /// array, so it depends on a Load having finished.
    /// </summary>
    GameObject[] mGrids;

    Transform mStartPoint_Ground;
    Transform mStartPoint_Air;
    Transform mGoalPoint_Ground;
    Transform mGoalPoint_Air;
    /// <summary>
    /// Three slots, written only when the markers named HalfwayPoint_Ground_001, _002 and _003 are
    /// found, into index 0, 1 and 2.
    /// </summary>
    Transform[] mHalfwayPoint_Grounds;
    /// <summary>
    /// Given to visible grid renderers whose UnitBase is missing or not deployed; mGridMaterial_02
    /// is used once the UnitBase reports deployed.
    /// </summary>
    public Material mGridMaterial_01;
    public Material mGridMaterial_02;
    Transform mCrystalHolder;

    public Transform[] GetHalfwayPoint_Grounds()
    {
        return mHalfwayPoint_Grounds;
    }

    public Transform GetCrystalHolder()
    {
        return mCrystalHolder;
    }

    public Transform GetStartPoint()
    {
        return mStartPoint_Ground;
    }

    /// <summary>
    /// Shows or hides every cached grid with all its children. It recolours only when showing, so a
    /// hidden grid keeps the materials it last had.
    /// </summary>
    public void SetVisibleGrids(bool iVisible)
    {
        foreach (GameObject aGrid in mGrids) {
            aGrid.SetActiveRecursively(iVisible);

            if (iVisible) {
                // The UnitBase comes from the Grid component that LoadProcess attached. Every
                // renderer under the grid then gets the same material.
                UnitBase aUnitBase = aGrid.GetComponentInChildren<Grid>().GetUnitBase();
                Renderer[] aRenderers = aGrid.GetComponentsInChildren<Renderer>();
                foreach (Renderer aRenderer in aRenderers) {
                    if (aUnitBase != null && aUnitBase.IsDeployed()) {
                        // Assigning sharedMaterial swaps the asset reference without creating a
                        // per-renderer material copy.
                        aRenderer.sharedMaterial = mGridMaterial_02;
                    } else {
                        aRenderer.sharedMaterial = mGridMaterial_01;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the coroutine handle, so a calling coroutine can yield until the whole load is done,
    /// grid setup included.
    /// </summary>
    public YieldInstruction Load(int iMapID)
    {
        return StartCoroutine(LoadProcess(iMapID));
    }

    /// <summary>
    /// The handle lets a caller wait until all map children are inactive and the RouteData objects
    /// are destroyed.
    /// </summary>
    public YieldInstruction Release()
    {
        return StartCoroutine(ReleaseProcess());
    }

    /// <summary>
    /// Same map ID reactivates the children Release disabled, one per frame; any other ID loads the
    /// map from scratch. Grids then get a fresh UnitBase in either case, and a Grid component once.
    /// </summary>
    IEnumerator LoadProcess(int iMapID)
    {
        // Zero is also the value Awake sets, so Load(0) before any ChangeMap only reactivates
        // children and loads no scene.
        if (iMapID == sCurrentMapID)
        {
            foreach (Transform aTransform in sTransform)
            {
                // Activating one direct child per frame spreads the cost over several frames; each
                // child is activated recursively.
                aTransform.gameObject.SetActiveRecursively(true);
                yield return null;
            }
        }
        else
        {
            // Yielding the Coroutine returned by ChangeMap waits for ChangeMapProcess to finish
            // before the grids are searched.
            yield return ChangeMap(iMapID);
        }

        // FindGameObjectsWithTag returns only active objects, so this search must follow the
        // reactivation or map load above.
        mGrids = GameObject.FindGameObjectsWithTag("Grid");
        yield return null;

        foreach (GameObject aGridNode in mGrids)
        {
            // A grid reused by a same-map reload keeps its Grid component and gets a new UnitBase.
            Grid aGrid = aGridNode.GetComponent<Grid>();
            if (aGrid == null)
            {
                aGrid = aGridNode.AddComponent<Grid>();
            }
            aGrid.OptimizePosition();

            GameObject aUnitBase = new GameObject("UnitBase");
            aUnitBase.name = "UnitBase";
            // The UnitBase is parented to the scene root, not to the grid. It only copies the
            // grid's world position and rotation at creation.
            aUnitBase.transform.parent = SceneManager.GetSceneRoot();
            aUnitBase.transform.position = aGridNode.transform.position;
            aUnitBase.transform.rotation = aGridNode.transform.rotation;
            aGrid.SetUnitBase(aUnitBase.AddComponent<UnitBase>());
        }

        yield return null;
        // Grids start hidden until SetVisibleGrids(true) is called.
        SetVisibleGrids(false);
        yield return null;
    }

    IEnumerator ReleaseProcess()
    {
        // Deactivates direct children one per frame, mirroring the same-ID reactivation in
        // LoadProcess, so the map objects remain for reuse.
        foreach (Transform aTransform in sTransform)
        {
            aTransform.gameObject.SetActiveRecursively(false);
            yield return null;
        }

        // The array is taken before the yield, so an entry may already be gone when the loop runs;
        // Unity's overloaded null check skips those.
        GameObject[] aRouteDatas = GameObject.FindGameObjectsWithTag("RouteData");
        yield return null;
        foreach (GameObject aRouteData in aRouteDatas)
        {
            if (aRouteData != null)
            {
                GameObject.Destroy(aRouteData);
            }
        }
        yield return null;
    }

    public YieldInstruction ChangeMap(int iMapID)
    {
        return StartCoroutine(ChangeMapProcess(iMapID));
    }

    IEnumerator ChangeMapProcess(int iMapID)
    {
        // The ID is recorded first, so a later Load with this ID takes the reactivation path.
        sCurrentMapID = iMapID;

        // The markers are cleared so that a map without an air start leaves mStartPoint_Air null,
        // which skips the air route guide at the end.
        mStartPoint_Air = null;
        mStartPoint_Ground = null;
        mGoalPoint_Ground = null;
        mGoalPoint_Air = null;

        // The {0:000} format pads to three digits, so map 7 loads scene Route_007 and prefab
        // Maps/Map_007.
        string aSceneName = string.Format("Route_{0:000}", iMapID);
        Application.LoadLevel(aSceneName);

        string aPath = string.Format("Maps/Map_{0:000}", iMapID);
        Transform aMapResource = Resources.Load(aPath, typeof(Transform)) as Transform;
        yield return null;
        Transform aMap = SceneManager.Instantiate<Transform>(aMapResource);
        yield return null;
        aMapResource = null;
        yield return null;

        // Ground meshes are recognised by name, either starting with ground_ or exactly ground.
        // For example ground_01 and ground match, while Ground and grounded do not.
        MeshRenderer[] aMeshRenderers = aMap.GetComponentsInChildren<MeshRenderer>();
        foreach (var aMeshRenderer in aMeshRenderers)
        {
            string aName = aMeshRenderer.name;
            // The length check keeps Substring from throwing on names shorter than seven
            // characters.
            if (aName.Length >= "ground_".Length && aName.Substring(0, "ground_".Length) == "ground_")
            {
                aMeshRenderer.gameObject.AddComponent<MeshCollider>();
                var aRigidbody = aMeshRenderer.gameObject.AddComponent<Rigidbody>();
                // Every position and rotation axis is frozen, so physics never moves the ground
                // while its MeshCollider sits on the GROUND layer.
                aRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                aMeshRenderer.gameObject.layer = (int)Game.Layer.GROUND;
            }
            else if (aName == "ground")
            {
                aMeshRenderer.gameObject.AddComponent<MeshCollider>();
                var aRigidbody = aMeshRenderer.gameObject.AddComponent<Rigidbody>();
                aRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                aMeshRenderer.gameObject.layer = (int)Game.Layer.GROUND;
            }
        }
        yield return null;

        // Each marker prefab is loaded once here and reused for every matching marker below.
        Transform aGoalResource = Resources.Load("Maps/GoalPoint", typeof(Transform)) as Transform;
        yield return null;
        Transform aCrystalHolderResource = Resources.Load("Maps/Crystal_Holder", typeof(Transform)) as Transform;
        yield return null;
        Transform aHalfwayPointResource = Resources.Load("Maps/HalfwayPoint", typeof(Transform)) as Transform;
        yield return null;
        // Each active RouteData object is searched through all its descendants, itself included,
        // by exact transform name.
        GameObject[] aRouteDatas = GameObject.FindGameObjectsWithTag("RouteData");
        foreach (var aRouteData in aRouteDatas)
        {
            Transform[] aTransforms = aRouteData.GetComponentsInChildren<Transform>();

            foreach (var aTransform in aTransforms)
            {
                if (aTransform.name == "StartPoint_Ground")
                {
                    mStartPoint_Ground = aTransform;
                    // Tags are set at runtime, so the markers can be found by tag only after this
                    // step.
                    mStartPoint_Ground.gameObject.tag = "Start_Ground";
                }
                else if (aTransform.name == "StartPoint_Air")
                {
                    mStartPoint_Air = aTransform;
                    mStartPoint_Air.gameObject.tag = "Start_Air";
                }
                else if (aTransform.name == "GoalPoint_Ground")
                {
                    mGoalPoint_Ground = aTransform;
                    mGoalPoint_Ground.gameObject.tag = "Goal_Ground";

                    // The goal prefab sits at the marker with identity local rotation and unit
                    // local scale, so it follows the marker's own pose and scale.
                    Transform aGoal = SceneManager.Instantiate<Transform>(aGoalResource);
                    aGoal.parent = mGoalPoint_Ground;
                    aGoal.localPosition = Vector3.zero;
                    aGoal.localRotation = Quaternion.identity;
                    aGoal.localScale = Vector3.one;
                }
                else if (aTransform.name == "GoalPoint_Air")
                {
                    mGoalPoint_Air = aTransform;
                    mGoalPoint_Air.gameObject.tag = "Goal_Air";

                    Transform aGoal = SceneManager.Instantiate<Transform>(aGoalResource);
                    aGoal.parent = mGoalPoint_Air;
                    aGoal.localPosition = Vector3.zero;
                    aGoal.localRotation = Quaternion.identity;
                    aGoal.localScale = Vector3.one;
                }
                else if (aTransform.name == "HalfwayPoint_Ground_001")
                {
                    mHalfwayPoint_Grounds[0] = aTransform;

                    Transform aHalfwayPoint = SceneManager.Instantiate<Transform>(aHalfwayPointResource);
                    aHalfwayPoint.parent = aTransform;
                    aHalfwayPoint.localPosition = Vector3.zero;
                    aHalfwayPoint.localRotation = Quaternion.identity;
                    aHalfwayPoint.localScale = Vector3.one;
                }
                else if (aTransform.name == "HalfwayPoint_Ground_002")
                {
                    mHalfwayPoint_Grounds[1] = aTransform;

                    Transform aHalfwayPoint = SceneManager.Instantiate<Transform>(aHalfwayPointResource);
                    aHalfwayPoint.parent = aTransform;
                    aHalfwayPoint.localPosition = Vector3.zero;
                    aHalfwayPoint.localRotation = Quaternion.identity;
                    aHalfwayPoint.localScale = Vector3.one;
                }
                else if (aTransform.name == "HalfwayPoint_Ground_003")
                {
                    mHalfwayPoint_Grounds[2] = aTransform;

                    Transform aHalfwayPoint = SceneManager.Instantiate<Transform>(aHalfwayPointResource);
                    aHalfwayPoint.parent = aTransform;
                    aHalfwayPoint.localPosition = Vector3.zero;
                    aHalfwayPoint.localRotation = Quaternion.identity;
                    aHalfwayPoint.localScale = Vector3.one;
                }
                else if (aTransform.name == "Crystal_Holder")
                {
                    mCrystalHolder = aTransform;

                    Transform aHolder = SceneManager.Instantiate<Transform>(aCrystalHolderResource);
                    aHolder.parent = aTransform;
                    aHolder.localPosition = Vector3.zero;
                    aHolder.localRotation = Quaternion.identity;
                    aHolder.localScale = Vector3.one;

                    Stage aStage = Stages.GetCurrentStage();
                    // The release animal is chosen by the current stage's ID and difficulty. Its
                    // model is shown in the holder only while it is still locked.
                    Animal aReleaseAnimal = Animals.GetReleaseAnimal(aStage.ID, aStage.Difficulty);
                    if (aReleaseAnimal != null && !aReleaseAnimal.IsUnlocked()) {
                        Transform aResource_AnimalModel = aReleaseAnimal.GetModelResource(1);
                        Transform aAnimal = SceneManager.Instantiate<Transform>(aResource_AnimalModel);
                        aResource_AnimalModel = null;
                        aAnimal.parent = aHolder;
                        aAnimal.localPosition = Vector3.zero;
                        // The model is turned 180 degrees about the up axis and shown at half size
                        // inside the holder.
                        aAnimal.localRotation = Quaternion.Euler(Vector3.up * 180.0f);
                        aAnimal.localScale = Vector3.one * 0.5f;
                    }
                }

                // This check runs for every transform, not only named markers, so any object on
                // the TUNNEL layer gets a single Tunnel component.
                if (aTransform.gameObject.layer == (int)Game.Layer.TUNNEL)
                {
                    Tunnel aTunnel = aTransform.GetComponent<Tunnel>();
                    if (aTunnel == null)
                    {
                        aTransform.gameObject.AddComponent<Tunnel>();
                    }
                }
            }
        }

        aGoalResource = null;
        aCrystalHolderResource = null;
        aHalfwayPointResource = null;

        // The air route guide exists only for maps with a StartPoint_Air marker. It spawns 50
        // units above the world origin and is positioned by its own Place method.
        if (mStartPoint_Air != null)
        {
            Transform aRouteGuideResource = Resources.Load("Enemies/Enemy_RouteGuide_Air", typeof(Transform)) as Transform;
            Transform aRouteGuide = SceneManager.Instantiate<Transform>(aRouteGuideResource, Vector3.up * 50.0f, Quaternion.identity);
            aRouteGuideResource = null;
            RouteGuide_Air aRouteGuide_Air = aRouteGuide.GetComponent<RouteGuide_Air>();
            aRouteGuide_Air.Place();
        }
        yield return null;

        yield return null;
        yield return null;
    }

    void Awake()
    {
        sTransform = this.transform;
        sCurrentMapID = 0;
        // Three slots, matching the three HalfwayPoint_Ground names looked up in ChangeMapProcess.
        mHalfwayPoint_Grounds = new Transform[3];
    }
}
