/*
 * Cycles through a fixed ring of checkpoint objects, with only the current one active. Once the
 * car comes within radius of it, the score listener gets timeBonus through AddTime and the next
 * checkpoint is shown.
 */
using UnityEngine;

public class CheckPoints : MonoBehaviour
{
    public GameObject[] checkpoints;
    public float radius = 10f;
    public int timeBonus = 20;
    // -1 until the first checkpoint is spawned, so a regular game has none.
    public int checkpointIndex = -1;

    ScoreListener scoreListener;
    RCC_CarControllerV3 carController;

    void Start()
    {
        scoreListener = FindObjectOfType(typeof(ScoreListener)) as ScoreListener;
        carController = FindObjectOfType(typeof(RCC_CarControllerV3)) as RCC_CarControllerV3;
    }

    public void SpawnCheckpoint()
    {
        // Wraps around: with three checkpoints, index 2 goes back to 0, and the first call moves
        // from -1 to 0.
        checkpointIndex = (checkpointIndex + 1) % checkpoints.Length;
        for (int i = 0; i < checkpoints.Length; i++)
        {
            checkpoints[i].SetActive(i == checkpointIndex);
        }
    }

    void Update()
    {
        if (checkpointIndex < 0)
            return;

        if (Vector3.Distance(carController.transform.position, checkpoints[checkpointIndex].transform.position) <= radius)
        {
            scoreListener.AddTime(timeBonus);
            SpawnCheckpoint();
        }
    }
}
