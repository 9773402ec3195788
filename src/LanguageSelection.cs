using UnityEngine;

/// <summary>
/// Attaching this script to a popup list will turn it into a Language Selection list.
/// The script will automatically populate the list with available languages.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
    UIPopupList mList;

    /// <summary>
    /// Filling the list in Awake means the items and value exist before any Start reads them.
    /// </summary>
    void Awake()
    {
        mList = GetComponent<UIPopupList>();
        Refresh();
    }

    void Start()
    {
        // UIPopupList.current is the list firing the change, and its value becomes the active
        // language.
        EventDelegate.Add(mList.onChange, delegate ()
        {
            Localization.language = UIPopupList.current.value;
        });
    }

    /// <summary>
    /// Rebuild the popup list of available languages.
    /// </summary>

    public void Refresh()
    {
        // If no languages are known yet, the list is left unchanged.
        if (mList != null && Localization.knownLanguages != null)
        {
            mList.Clear();
            for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
                mList.items.Add(Localization.knownLanguages[i]);
            mList.value = Localization.language;
        }
    }
}
