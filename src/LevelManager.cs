/*
 * Keeps one live copy of the current level prefab. Start loads the first level. NextLevel advances
 * the counter, replaces the copy and then refreshes the camera bounds.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public CameraBoundariesSetter cameraBoundariesSetter;
    public GameObject[] levels;
    public int currentLevel;

    private GameObject level;

    void Start()
    {
        LoadLevel();
    }

    public void NextLevel()
    {
        currentLevel++;
        LoadLevel();
    }

    private void LoadLevel()
    {
        if (level != null)
        {
            Destroy(level);
        }
        // The level's own real player wakes with it and takes over.
        level = Instantiate(levels[currentLevel % levels.Length]);
        cameraBoundariesSetter.SetCameraBoundaries();
    }
}
