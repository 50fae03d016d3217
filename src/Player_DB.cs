using UnityEngine;

/// <summary>
/// Holds the player's bike, rider and level choices across scene loads.
/// </summary>
public class Player_DB : MonoBehaviour
{
    public int bikeChoice;
    public int skinChoice;
    public int levelChoice;

    private static Player_DB _instance;

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
