/*
 * Request to switch a panel's view, holding the view that sent it, the target key and optional
 * data.
 */
namespace Sword
{
    public class SwitchView
    {
        public ComUIView source;
        public string key;
        public object data;

        public SwitchView(ComUIView s, string k, object obj = null)
        {
            source = s;
            key = k;
            data = obj;
        }
    }
}
