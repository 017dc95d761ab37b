/*
 * Fills one list row: sets the icon, looks up header and body text through Language.Get, and shows
 * exactly one of the fulfilled or unfulfilled markers.
 */
using UnityEngine;

public class AchievementBar : MonoBehaviour
{
    public SpriteRenderer _icon;
    public TextMesh _header;
    public TextMesh _body;

    public GameObject _unfulfilled;
    public GameObject _fulfilled;

    public void SetupAchievementBar(Sprite icon, string header, string body, bool fulfilled)
    {
        _icon.sprite = icon;
        _header.text = Language.Get(header);
        _body.text = Language.Get(body);

        _unfulfilled.SetActive(!fulfilled);
        _fulfilled.SetActive(fulfilled);

    }
}
