// Stand-in for Unity's WWW: reaches no host; the request is finished at once with an error.
namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url) { error = "No network here: " + url + " was not requested"; }
        public string error { get; }
    }
}
