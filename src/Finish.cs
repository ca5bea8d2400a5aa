/*
 * Spawns the level-complete board under this object on Awake and resets the board's local pose. It
 * then gives the board the game camera and registers it with the game controller, and finally
 * raises FinishSpawned with this transform.
 */
using System;
using UnityEngine;

public class Finish : MonoBehaviour
{
    /// <summary>
    /// Because this is static, subscribers outlive any one Finish and are called by every instance
    /// that wakes. The null check covers the case with no subscribers.
    /// </summary>
    public static Action<Transform> FinishSpawned;

    private void Awake()
    {
        var finishPrefab = (GameObject)Resources.Load("completelevelboard");
        var finish = Instantiate(finishPrefab);
        finish.transform.parent = transform;
        finish.transform.localPosition = Vector3.zero;
        finish.transform.localScale = Vector3.one;
        finish.transform.localRotation = Quaternion.Euler(0, 0, 0);
        var completeBoard = finish.GetComponent<CompleteLevelBoard>();
        completeBoard.SetCamera(MenuManager.Instance.gameController.gameCamera);
        MenuManager.Instance.gameController.SetCompleteBoard(completeBoard);

        // Notify listeners that the finish was spawned.
        if (FinishSpawned != null)
            FinishSpawned(transform);
    }
}
