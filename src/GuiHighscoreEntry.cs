/*
 * Fills one highscore row's three text meshes: a null entry blanks all three texts, and otherwise
 * it writes the place, name and score and tints all three with the own-score or normal color. The
 * colors are not reset for a null entry.
 */
using UnityEngine;

public class GuiHighscoreEntry : MonoBehaviour 
{
    public TextMesh _place;
    public TextMesh _name;
    public TextMesh _score;
    public Color _isMyScoreColor;
    public Color _normalColor;
    private HighscoreEntry _entry;

    public void SetEntry(HighscoreEntry entry, bool isMyScore)
    {
        if (entry == null)
        {
            _place.text = string.Empty;
            _name.text = string.Empty;
            _score.text = string.Empty;
            return;                        
        }
        // Place is zero-based, so a Place of 0 is shown as "1.".
        _place.text = (entry.Place + 1) + ".";
        _name.text = entry.Name;
        _score.text = entry.Score.ToString();
        _place.color = isMyScore ? _isMyScoreColor : _normalColor;
        _name.color = isMyScore ? _isMyScoreColor : _normalColor;
        _score.color = isMyScore ? _isMyScoreColor : _normalColor;
    }
}
