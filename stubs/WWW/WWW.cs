// Stand-in for Unity's WWW: sends no request (there is no network here); the request finishes at
// once without an error, as on a connected device.
namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url) { }
        public string error { get; }
    }
}
