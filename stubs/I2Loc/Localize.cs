// Stand-in for the localization package (I2.Loc): the Localize component, which shows its term's
// translation in the text on its object, and again after each language change.
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        [SerializeField] string mTerm = "";

        public string Term
        {
            get { return mTerm; }
            set { mTerm = value; OnLocalize(); }
        }

        void OnEnable()
        {
            LocalizationManager.OnLocalizeEvent += OnLocalize;
            OnLocalize();
        }

        void OnDisable() { LocalizationManager.OnLocalizeEvent -= OnLocalize; }

        public void OnLocalize()
        {
            TMP_Text text = GetComponent<TMP_Text>();
            string translation = LocalizationManager.GetTranslation(mTerm);
            if (text != null && translation != null) text.text = translation;
        }
    }
}
