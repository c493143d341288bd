/*
 * Saves and restores a scene's object layout as JSON in a per-scene file under the persistent data
 * path. Start builds the file name from the active scene name and, if a save exists, loads it
 * through a coroutine. SaveTheState records each object's parent as an index into
 * arrayOfAllObjects, plus position, sorting, drag and active state for each entry of
 * arrayOfObjectStateToSave, and the camera's x. Loading rebuilds the hierarchy first and then
 * applies those values by the same array order, so both lists need the same contents and order at
 * save and load.
 */
using System.IO;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
public class StateSaverAndLoader : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other components can reach the saver through this static field; a later
    /// instance overwrites it.
    /// </summary>
    public static StateSaverAndLoader instance;
    public Interactable_j[] arrayOfObjectStateToSave;
    string savingFileName;
    string pathName;
    public List<Transform> arrayOfAllObjects;
    Camera myCamera;
    void Awake()
    {
        instance = this;
    }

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
        var levelData = new MyLevelData(arrayOfObjectStateToSave.Length, arrayOfAllObjects.Count);
        for (int i = 0; i < arrayOfAllObjects.Count; i++)
        {
            serializationInfo sInfo = new serializationInfo();
            // The parent is stored as its index in arrayOfAllObjects; -1 marks no parent, and
            // IndexOf also returns -1 for a parent missing from the list, which loading then
            // treats as a root.
            sInfo.parentIndex = arrayOfAllObjects[i].parent != null ? arrayOfAllObjects.IndexOf(arrayOfAllObjects[i].parent) : -1;
            // For a list without duplicates this equals i.
            sInfo.childIndex = arrayOfAllObjects.IndexOf(arrayOfAllObjects[i]);
            levelData.arrayOfStructure[i] = sInfo;
        }
        for (int i = 0; i < arrayOfObjectStateToSave.Length; i++)
        {
            levelData.arrayOfPositionsX[i] = arrayOfObjectStateToSave[i].transform.localPosition.x;
            levelData.arrayOfPositionsY[i] = arrayOfObjectStateToSave[i].transform.localPosition.y;
            levelData.arrayOfPositionsZ[i] = arrayOfObjectStateToSave[i].transform.localPosition.z;
            levelData.arrayOfBaseSortingOrder[i] = arrayOfObjectStateToSave[i].GetLowestSortingOrder();
            // Takes the layer from the first SpriteRenderer among the children, inactive ones
            // included, and otherwise from an Anima2D SpriteMeshInstance.
            levelData.arrayOfSortingLayerName[i] = arrayOfObjectStateToSave[i].GetComponentInChildren<SpriteRenderer>(true) ? arrayOfObjectStateToSave[i].GetComponentInChildren<SpriteRenderer>(true).sortingLayerName : arrayOfObjectStateToSave[i].GetComponentInChildren<Anima2D.SpriteMeshInstance>(true).sortingLayerName;
            levelData.arrayOfIsAllowToDrag[i] = arrayOfObjectStateToSave[i].isAllowToDrag;
            levelData.arrayOfActiveStatus[i] = arrayOfObjectStateToSave[i].gameObject.activeSelf;
        }

        // Only the camera's x is stored; on load y and z keep their current scene values.
        levelData.CameraX = myCamera.transform.position.x;
        string json = JsonUtility.ToJson(levelData);
        File.WriteAllText(pathName, json);
    }

    IEnumerator LoadTheState()
    {
        Debug.Log("State is Loading,...");
        // Delays restoring by one second of scaled time after Start.
        yield return new WaitForSeconds(1);
        if(File.Exists(pathName))
        {
            var levelData = new MyLevelData(0, 0);
            bool loaded = true;
            try
            {
                // FromJsonOverwrite replaces the empty arrays with the saved ones; malformed JSON
                // throws ArgumentException, which ends the coroutine before anything in the scene
                // changes.
                JsonUtility.FromJsonOverwrite(File.ReadAllText(pathName), levelData);
            }
            catch (ArgumentException)
            {
                loaded = false;
            }
            if (!loaded)
            {
                yield break;
            }
            // Reparenting runs before positions are set because localPosition is relative to the
            // restored parent.
            for (int i = 0; i < levelData.arrayOfStructure.Length; i++)
            {
                if (levelData.arrayOfStructure[i].parentIndex == -1)
                {
                    arrayOfAllObjects[levelData.arrayOfStructure[i].childIndex].parent = null;
                }
                else
                {
                    Transform parent = arrayOfAllObjects[levelData.arrayOfStructure[i].parentIndex];
                    arrayOfAllObjects[levelData.arrayOfStructure[i].childIndex].SetParent(parent);
                }
            }

            Vector3 cameraPosition = Vector3.zero;
            cameraPosition.x = levelData.CameraX;
            cameraPosition.y = myCamera.transform.position.y;
            cameraPosition.z = myCamera.transform.position.z;
            myCamera.transform.position = cameraPosition;
            for (int i = 0; i < arrayOfObjectStateToSave.Length; i++)
            {
                Vector3 localPosition = Vector3.zero;
                localPosition.x = levelData.arrayOfPositionsX[i];
                localPosition.y = levelData.arrayOfPositionsY[i];
                localPosition.z = 0;
                arrayOfObjectStateToSave[i].transform.localPosition = localPosition;
                arrayOfObjectStateToSave[i].isAllowToDrag = levelData.arrayOfIsAllowToDrag[i];
                arrayOfObjectStateToSave[i].gameObject.SetActive(levelData.arrayOfActiveStatus[i]);
                // Pauses DOTween tweens on the transform before the scale is reset, so a running
                // tween does not keep changing it.
                arrayOfObjectStateToSave[i].transform.DOPause();
                arrayOfObjectStateToSave[i].transform.localScale = arrayOfObjectStateToSave[i].originalScale;
                // Passes the saved lowest sorting order plus one, together with the saved layer
                // name.
                arrayOfObjectStateToSave[i].ChangeMySortingOrderAccordingToPlace(levelData.arrayOfBaseSortingOrder[i]+1, levelData.arrayOfSortingLayerName[i]);
                if (arrayOfObjectStateToSave[i].isAllowToDrag)
                {
                    arrayOfObjectStateToSave[i].InteractedWith();
                }
            }

        }

    }
}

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
    /// <summary>
    /// Holds one entry per object in arrayOfAllObjects; the other arrays hold one entry per saved
    /// interactable, in the same order.
    /// </summary>
    public serializationInfo[] arrayOfStructure;
    public float CameraX;
    /// <summary>
    /// Loading creates it with zero sizes, and JsonUtility then replaces the arrays with the file's
    /// contents.
    /// </summary>
    public MyLevelData(int size, int allObjectSize)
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
        arrayOfStructure = new serializationInfo[allObjectSize];
    }
}

[System.Serializable]
public class serializationInfo
{
    /// <summary>
    /// Index into arrayOfAllObjects, or -1 for a root.
    /// </summary>
    public int parentIndex;
    public int childIndex;
}
