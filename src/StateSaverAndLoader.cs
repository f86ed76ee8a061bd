/*
 * Saves and restores a scene's layout as JSON in a per-scene file under persistentDataPath, named
 * after the active scene. Saving closes the character panel and locks every LockerObject. It then
 * records the parent links among arrayOfAllObjects by index, each tracked Interactable's position,
 * base sorting order, layer, drag flag and active flag, each generator's index, and the camera's
 * x. On Start, if the file exists, loading waits one second and replays those values in the same
 * array order. The Inspector lists must therefore keep their order and length between save and
 * load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using DG.Tweening;

public class StateSaverAndLoader : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can use it from their Start; the last instance to wake
    /// replaces it.
    /// </summary>
    public static StateSaverAndLoader instance;
    public Interactable[] arrayOfObjectStateToSave;
    string savingFileName;
    string pathName;

    public List<Transform> arrayOfAllObjects;
    Camera myCamera;

    [Space(10)]
    public ObjectGenerator[] arrayOfGeneratorsObjects = new ObjectGenerator[0];

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        myCamera = Camera.main;
        savingFileName = SceneManager.GetActiveScene().name;
        pathName = Path.Combine(Application.persistentDataPath, savingFileName + ".dat");

        Debug.Log("Saving Path Name = " + pathName);
        if (File.Exists(pathName))
        {
            StartCoroutine(LoadTheState());
        }
    }
    public void SaveTheState()
    {
        Debug.Log("State is Saving,...");
        // Arrays are sized from the current lists, so each index in the file matches the same
        // index in these lists.
        MyLevelData mydata = new MyLevelData(arrayOfObjectStateToSave.Length, arrayOfAllObjects.Count, arrayOfGeneratorsObjects.Length);
        CharacterBarController.instance.ClosePanel();

        // Locking runs before positions are read, so the saved values are the ones after
        // LockObjects.
        foreach (LockerObject item in FindObjectsOfType<LockerObject>())
        {
            item.LockObjects();
        }

        for (int i = 0; i < arrayOfAllObjects.Count; i++)
        {
            // Stores each parent as an index into the same list. It is -1 both when there is no
            // parent and when the parent is not in the list, because IndexOf returns -1, and on
            // load both cases detach the object to the root.
            serializationInfo tempSerializeInfoForCurrentObject = new serializationInfo()
            {
                parentIndex = (arrayOfAllObjects[i].parent != null) ? arrayOfAllObjects.IndexOf(arrayOfAllObjects[i].parent) : -1,
                childIndex = arrayOfAllObjects.IndexOf(arrayOfAllObjects[i])
            };
            mydata.arrayOfStructure[i] = tempSerializeInfoForCurrentObject;
        }
        int length = arrayOfObjectStateToSave.Length;
        for (int i = 0; i < length; i++)
        {
            mydata.arrayOfPositionsX[i] = arrayOfObjectStateToSave[i].transform.localPosition.x;
            mydata.arrayOfPositionsY[i] = arrayOfObjectStateToSave[i].transform.localPosition.y;
            mydata.arrayOfPositionsZ[i] = arrayOfObjectStateToSave[i].transform.localPosition.z;
            mydata.arrayOfBaseSortingOrder[i] = arrayOfObjectStateToSave[i].GetLowesetSortingOrder();
            // The layer comes from the first SpriteRenderer on the object or its children, else
            // from an Anima2D mesh instance.
            mydata.arrayOfSortingLayerName[i] = (arrayOfObjectStateToSave[i].GetComponentInChildren<SpriteRenderer>()) ? arrayOfObjectStateToSave[i].GetComponentInChildren<SpriteRenderer>().sortingLayerName : arrayOfObjectStateToSave[i].GetComponentInChildren<Anima2D.SpriteMeshInstance>().sortingLayerName;

            mydata.arrayOfIsAllowToDrag[i] = arrayOfObjectStateToSave[i].isAllowToDrag;
            mydata.arrayOfActiveStatus[i] = arrayOfObjectStateToSave[i].gameObject.activeSelf;
        }
        for (int i = 0; i < arrayOfGeneratorsObjects.Length; i++)
        {
            mydata.arrayOfGeneratorObjectUsed[i] = arrayOfGeneratorsObjects[i].currentIndexToActive;
        }
        // Only the camera's x is stored; loading keeps the camera's current y and z.
        mydata.CameraX = myCamera.transform.position.x;
        string json = JsonUtility.ToJson(mydata);
        File.WriteAllText(pathName, json);
    }

    IEnumerator LoadTheState()
    {
        Debug.Log("State is Loading,...");
        yield return new WaitForSeconds(1f);
        if (File.Exists(pathName))
        {
            // Starts with empty arrays that FromJsonOverwrite replaces with the file's; a file
            // that fails to parse ends the load with nothing applied.
            MyLevelData mydata = new MyLevelData(0, 0, 0);
            bool isLoaded = true;
            try
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(pathName), mydata);
            }
            catch (System.Exception)
            {
                isLoaded = false;
            }
            if (!isLoaded)
            {
                yield break;
            }

            int length = mydata.arrayOfStructure.Length;
            int sectionCounter;
            // Reparents in saved order; SetParent keeps world position by default, and positions
            // are set again below as local values.
            for (sectionCounter = 0; sectionCounter < length; sectionCounter++)
            {
                if (mydata.arrayOfStructure[sectionCounter].parentIndex == -1)
                {
                    arrayOfAllObjects[mydata.arrayOfStructure[sectionCounter].childIndex].parent = null;
                }
                else
                {
                    Transform tempParent = arrayOfAllObjects[mydata.arrayOfStructure[sectionCounter].parentIndex];
                    arrayOfAllObjects[mydata.arrayOfStructure[sectionCounter].childIndex].SetParent(tempParent);
                }
            }
            Vector3 tempPosition = Vector3.zero;
            tempPosition.x = mydata.CameraX;
            tempPosition.y = myCamera.transform.position.y;
            tempPosition.z = myCamera.transform.position.z;
            myCamera.transform.position = tempPosition;
            // Each generator gets back the currentIndexToActive saved at its index.
            for (int i = 0; i < arrayOfGeneratorsObjects.Length; i++)
            {
                arrayOfGeneratorsObjects[i].currentIndexToActive = mydata.arrayOfGeneratorObjectUsed[i];
            }
            
            length = arrayOfObjectStateToSave.Length;
            for (int i = 0; i < length; i++)
            {
                Vector3 actualPosition = Vector3.zero;
                actualPosition.x = mydata.arrayOfPositionsX[i];
                actualPosition.y = mydata.arrayOfPositionsY[i];
                // z is saved but not read back; objects return to local z 0 with no rotation.
                actualPosition.z = 0f;
                arrayOfObjectStateToSave[i].transform.localPosition = actualPosition;
                arrayOfObjectStateToSave[i].transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }
            // Second pass, after every position is set. It restores flags and active state, pauses
            // DOTween tweens on the transform and resets scale to originalScale. Draggable objects
            // with a CharacterManager are treated as interacted with, and a ClothAttacherObjects
            // left at the root shows its folded sprite for currentIndexHolding.
            for (int i = 0; i < length; i++)
            {
                arrayOfObjectStateToSave[i].isAllowToDrag = mydata.arrayOfIsAllowToDrag[i];
                arrayOfObjectStateToSave[i].gameObject.SetActive(mydata.arrayOfActiveStatus[i]);

                arrayOfObjectStateToSave[i].transform.DOPause();
                arrayOfObjectStateToSave[i].transform.localScale = arrayOfObjectStateToSave[i].originalScale;
                if (arrayOfObjectStateToSave[i].isAllowToDrag && arrayOfObjectStateToSave[i].GetComponent<CharacterManager>())
                {
                    arrayOfObjectStateToSave[i].InteractedWith();
                }
                if (arrayOfObjectStateToSave[i].GetComponent<ClothAttacherObjects>() && arrayOfObjectStateToSave[i].transform.parent == null)
                {
                    arrayOfObjectStateToSave[i].GetComponent<SpriteRenderer>().sprite = arrayOfObjectStateToSave[i].GetComponent<ClothAttacherObjects>().arrayOfFoldedTextures[arrayOfObjectStateToSave[i].GetComponent<ClothAttacherObjects>().currentIndexHolding];
                }

                // Sorting is applied now and again later by ChangeSortingOrder, each time one
                // above the saved base order.
                StartCoroutine(ChangeSortingOrder(arrayOfObjectStateToSave[i], mydata.arrayOfBaseSortingOrder[i], mydata.arrayOfSortingLayerName[i]));
                arrayOfObjectStateToSave[i].ChangeMySortingOrderAccordingToPlace(mydata.arrayOfBaseSortingOrder[i] + 1, mydata.arrayOfSortingLayerName[i]);
            }
        }
    }

    /// <summary>
    /// Reapplies the sorting after a zero-second wait, so it runs on a later frame than the
    /// immediate call.
    /// </summary>
    IEnumerator ChangeSortingOrder(Interactable interactable, int baseSortingOrder, string sortingLayerName)
    {
        yield return new WaitForSeconds(0f);
        interactable.ChangeMySortingOrderAccordingToPlace(baseSortingOrder + 1, sortingLayerName);
    }

}

/// <summary>
/// Serialized through JsonUtility. The per-Interactable arrays share one length and index,
/// arrayOfStructure follows arrayOfAllObjects, and arrayOfGeneratorObjectUsed follows the
/// generators.
/// </summary>
[System.Serializable]
public class MyLevelData
{
    public float[] arrayOfPositionsX;
    public float[] arrayOfPositionsY;
    public float[] arrayOfPositionsZ;
    public int[] arrayOfBaseSortingOrder;
    public string[] arrayOfSortingLayerName;
    public string[] arrayOfCurrentAnimationClipName;
    public bool[] arrayOfIsAllowToDrag;
    public bool[] arrayOfActiveStatus;
    public int[] arrayOfGeneratorObjectUsed;
    public serializationInfo[] arrayOfStructure;
    public float CameraX;

    public MyLevelData(int size, int allObjectSize, int generatorSize)
    {
        arrayOfPositionsX = new float[size];
        arrayOfPositionsY = new float[size];
        arrayOfPositionsZ = new float[size];
        arrayOfBaseSortingOrder = new int[size];
        arrayOfSortingLayerName = new string[size];
        arrayOfCurrentAnimationClipName = new string[size];
        arrayOfIsAllowToDrag = new bool[size];
        arrayOfActiveStatus = new bool[size];
        CameraX = 0;
        arrayOfGeneratorObjectUsed = new int[generatorSize];
        arrayOfStructure = new serializationInfo[allObjectSize];
    }
}
