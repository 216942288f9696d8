using UnityEngine;

//вспомогательный класс для загрузки ресурсов при старте игры, убран из основного игроу сриптов
//так как в окончательно сбилженной игре он не нужен
public class GameLevelLoader : MonoBehaviour
{
    /// <summary>
    /// Spawns the current level's prefab from Resources/Levels by its place name.
    /// </summary>
    void Awake()
    {
        loadLevel(GameManager.instance.getCurrentLevel());
    }

    private void loadResource(string name)
    {
        GameObject fab = (GameObject)Instantiate(Resources.Load(name));
        fab.SetActive(true);
    }

    private void loadLevel(Level level)
    {
        // Instantiate throws if no prefab exists under that name.
        GameObject fab = (GameObject)Instantiate(Resources.Load("Levels/"+level.place));
        fab.SetActive(true);
    }
}
