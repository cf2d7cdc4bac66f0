// Stand-in for TextMeshPro (TMPro): text, dropdown and input field components holding their values.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value;
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }
}
