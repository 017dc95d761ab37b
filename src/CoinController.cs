/*
 * Drives a touchable coin that destroys itself once _lifeTime seconds have passed since its spawn
 * time. When hit, it adds _coinValue to the GameManager score at the coin's position, plays the
 * collect sound and destroys itself.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class CoinController : TouchableBehaviour
{
    // Public fields
    public float _lifeTime;
    public float _blinkStart;
    public float _blinkSpeed;

    public int _coinValue;

    // Private fields
    private float _spawnTime;
    private float _nextBlink;
    bool _visible;

    private GameManager _gameManager;

    #region Audio

    public AudioClip _collectSound;

    #endregion

    #region Unity Messages

    public void Awake()
    {
        // The GameManager is looked up once and kept for OnHit.
        _gameManager = Object.FindObjectOfType<GameManager>();
        _spawnTime = Time.time;        
    }

    public void OnEnabled()
    {
        _spawnTime = Time.time;        
    }

    public void Update()
    {
        var currentTime = Time.time;
        
        // For example, with a lifetime of 5 and a spawn time of 10, the coin goes on the first
        // frame after time 15.
        if (currentTime - _spawnTime > _lifeTime)
        {
            Destroy(gameObject);        
        }        
    }

    #endregion

    #region Specific functions

    public override void OnHit(Vector3 hitPosition)
    {
        _gameManager.AddScore(_coinValue, transform.position, true);
        MiniSoundManager.PlayClip(_collectSound, VolumeController.ControllerType.SOUND, true, true);
        Destroy(gameObject);
    }

    #endregion
}
