using UnityEngine;

public class playerManager : MonoBehaviour //creates public object. To find this object in other script you want to get use this script name and objecct you want
{
    public static playerManager instance;
    public GameObject player;
    // Start is called before the first frame update
    void Awake()
    {
        // If several exist, the last Awake wins. enemy_ai reads this in Start.
        instance = this;
    }

}
