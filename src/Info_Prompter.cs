using UnityEngine;

/// <summary>
/// Holds garage and trial state across scene loads.
/// </summary>
public class Info_Prompter : MonoBehaviour
{

    public bool bikeTrialUsed; // when true full version is unlocked for that bike 

    public int originalBikeIndex;


    public bool goDirectlyToGarage;

    public int trialBikeIndex;


    private static Info_Prompter _instance;

    public static Info_Prompter myInfoPrompterInstance;

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            myInfoPrompterInstance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

}
