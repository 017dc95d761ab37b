/*
 * Fills Engine.ClipLengths by pairing each clip name with the length at the same index, in
 * seconds, then registers menu, game and highscore as scenes 0 to 2 with their build methods.
 */
using UnityEngine;

// The three scenes, built in code from the game's own classes.
public static class Scenes
{
    public static void Register()
    {
        string[] clips = { "idle", "walk", "walk2", "hurt", "die", "leap", "spawn", "prepare_arrow", "shoot" };
        float[] lengths = { 1f, 1f, 1.2f, 0.5f, 1f, 0.6f, 0.5f, 1f, 0.3f };
        for (int i = 0; i < clips.Length; i++)
            Engine.ClipLengths[clips[i]] = lengths[i];

        Engine.RegisterScene(0, "menu", MenuScene.Build);
        Engine.RegisterScene(1, "game", GameScene.Build);
        Engine.RegisterScene(2, "highscore", HighscoreScene.Build);
    }
}
