/*
 * Checks the remote event logger, the behaviour-tree Conditional and the interstitial schedule.
 * Logged events are read from the fake server and opened with Decrypt.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BehaviorLibrary;
using BehaviorLibrary.Components.Conditionals;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
    // A logged event reaches the event log encrypted (Base64, no plain text).
    [Fact]
    public void LoggedEventIsSentEncrypted()
    {
        int before = Host.Server.LoggedEvents.Count;
        RemoteEventLogger.LogEvent("app26", "Menu", 3, "OpenedShop", "coins");
        Host.Wait(1);
        string msg = Host.Server.LoggedEvents.Skip(before).Single();
        Assert.DoesNotContain("OpenedShop", msg);
        // The plain event name is absent from the wire form but present as a JSON field after
        // decrypting.
        Assert.Contains("\"LogEvent\":\"OpenedShop\"", Decrypt(msg));
    }

    // Two events logged in one frame are queued and both arrive, in order.
    [Fact]
    public void EventsInOneFrameArriveInOrder()
    {
        int before = Host.Server.LoggedEvents.Count;
        RemoteEventLogger.LogEvent("app26", "Game", 1, "First");
        RemoteEventLogger.LogEvent("app26", "Game", 1, "Second");
        Host.Wait(1);
        string[] sent = Host.Server.LoggedEvents.Skip(before).Select(Decrypt).ToArray();
        // Both events are sent, with none lost to the same-frame call.
        Assert.Equal(2, sent.Length);
        Assert.Contains("\"First\"", sent[0]);
        Assert.Contains("\"Second\"", sent[1]);
    }

    // Conditional.Behave gives Success for true, Failure for false, a throwing or missing delegate.
    [Fact]
    public void ConditionalFollowsItsDelegate()
    {
        Assert.Equal(BehaviorReturnCode.Success, new Conditional(() => true).Behave());
        Assert.Equal(BehaviorReturnCode.Failure, new Conditional(() => false).Behave());
        // An exception thrown by the delegate counts as Failure.
        Assert.Equal(BehaviorReturnCode.Failure, new Conditional(() => throw new InvalidOperationException()).Behave());
        // So does a null delegate.
        Assert.Equal(BehaviorReturnCode.Failure, new Conditional(null).Behave());
    }

    // The interstitial shows after every 5th finished level, not before, again after it was closed.
    [Fact]
    public void InterstitialAfterEveryFifthFinishedLevel()
    {
        // Reloads the game until the finished count is one below a multiple of five, for example
        // 4, so the first F5 below lands on 5.
        do
            Host.Load("game");
        while (CollectLevelEventsManager.GetLevelFinishedCount() % 5 != 4);
        for (int round = 0; round < 2; round++)
        {
            do
            {
                Host.Wait(2);
                Host.Tap("OnStartLevel");
                Host.Wait(1);
                // The interstitial must not show on any level before the fifth.
                Assert.Null(Find("DarkenBackground"));
                int finished = CollectLevelEventsManager.GetLevelFinishedCount();
                // F5 finishes the current level and raises the count by exactly one.
                Host.Key("F5");
                Assert.Equal(finished + 1, CollectLevelEventsManager.GetLevelFinishedCount());
            }
            while (CollectLevelEventsManager.GetLevelFinishedCount() % 5 != 0);
            Assert.NotNull(Find("DarkenBackground"));
            Assert.Contains(Engine.Gui, e => e.Kind == "Texture" && e.Rect.width == 320);
            // This closes the interstitial. Round two then needs five more levels, for example 6
            // through 10, before it shows again.
            Host.Click(310, 390);
        }
    }

    private static string Decrypt(string msg)
    {
        // The Base64 payload holds a 16-byte salt, then a 16-byte IV, then the ciphertext from
        // byte 32 on.
        byte[] data = Convert.FromBase64String(msg);
        using (Aes aes = Aes.Create())
        {
            // PBKDF2 with SHA-256 and 10000 iterations derives a 32-byte AES-256 key from the
            // password and salt.
            aes.Key = Rfc2898DeriveBytes.Pbkdf2("<encryption-password>", data.AsSpan(0, 16), 10000, HashAlgorithmName.SHA256, 32);
            return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(32), data.AsSpan(16, 16)));
        }
    }
}
