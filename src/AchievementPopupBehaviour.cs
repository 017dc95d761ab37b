/*
 * Shows an achievement popup with localized header and body text and an optional sound, keeps it
 * fully opaque for _stayTime seconds, then fades it out over _fadeTime seconds and hides it. Popup
 * sets the countdown and activates the object, and Update then spends the countdown each frame.
 */
using UnityEngine;

public class AchievementPopupBehaviour : MonoBehaviour
{
    public SpriteRenderer _background;
    public SpriteRenderer _sprite;
    public TextMesh _header;
    public TextMesh _body;
    public AudioClip _audio;
    float _timer = 0.0f;

    public float _stayTime;
    public float _fadeTime;

    Color _backgroundColor;
    Color _spriteColor;
    Color _headerColor;
    Color _bodyColor;

	// Use this for initialization
	public void Awake ()
    {
        // Starting inactive means Update does not run until Popup activates the object.
        gameObject.SetActive(false);
	}

    public void Popup(Sprite sprite, string header, string body)
    {
        _sprite.sprite = sprite;
        _header.text = Language.Get(header);
        _body.text = Language.Get(body);
        // The countdown covers both phases; stay 2 and fade 1 give 3 seconds.
        _timer = _stayTime + _fadeTime;
        gameObject.SetActive(true);

        if (_audio != null)
        {
            MiniSoundManager.PlayClip(_audio, VolumeController.ControllerType.SOUND, false, false);
        }
    }

	// Update is called once per frame
	public void Update ()
    {
        if (_timer <= 0f)
        {
            return;
        }

        _timer -= Time.deltaTime;

        if (_timer <= 0f)
        {
            gameObject.SetActive(false);
            return;
        }

        float alpha = 1f;

        if (_timer < _fadeTime)
        {
            // With a fade time of 1 and 0.25 seconds left, alpha is 0.25.
            alpha = _timer / _fadeTime;
        }

        Color newColor = _sprite.color;
        newColor.a = alpha;
        _sprite.color = newColor;

        newColor = _header.color;
        newColor.a = alpha;
        _header.color = newColor;

        newColor = _body.color;
        newColor.a = alpha;
        _body.color = newColor;

        newColor = _background.color;
        newColor.a = alpha;
        _background.color = newColor;
	}
}
