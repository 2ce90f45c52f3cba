/*
 * Lazily created singleton that holds one AudioSource. The first access to i builds a "Sound
 * Controller" object that survives scene loads.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioSource AudioSource;
    private static SoundController _i;
    // Start is called before the first frame update

    void  Start () {
    }
    
    public static SoundController i{
        get {
            if(_i==null){
                InitSound();
            }
            return _i;
        }
    }

    public static void InitSound(){
        if(_i==null){
            _i=new GameObject("Sound Controller").AddComponent<SoundController>();
            DontDestroyOnLoad(_i.gameObject);
            
            _i.AudioSource=_i.gameObject.AddComponent<AudioSource>();
            // Keeps the new source silent until something plays on it explicitly.
            _i.AudioSource.playOnAwake=false;
        }
    }
}
