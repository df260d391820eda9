/*
 * On Start, looks up the serialized key through Localization.Get and writes the result into the
 * sibling Text component. If the key or the lookup result is empty, the text is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;
namespace EvroLio
{
    public class UILocalize : MonoBehaviour
    {
        [SerializeField]
        string key;

        // Use this for initialization
        void Start()
        {
            GetLanguageText();
        }

        void GetLanguageText()
        {
            if (!string.IsNullOrEmpty(key))
            {
                string text = Localization.Get(key);

                if (!string.IsNullOrEmpty(text))
                    GetComponent<Text>().text = text;
            }
        }
    }
}
