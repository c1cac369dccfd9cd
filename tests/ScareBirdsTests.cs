using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The scare-birds command, run at start as the scene sets it, tells the flock's landing spot controller to scare all its birds.</summary>
public class ScareBirdsTests : TestScene
{
    [Fact]
    public void ScareCommandSendsScareAllToTheLandingSpotController()
    {
        GameObject landingSpots = null;
        Host.Build(() =>
        {
            landingSpots = new GameObject("LandingSpotController");
            landingSpots.AddComponent<FlockReceiver>();
            Place<ScareBirdsCommandBehaviour>("Scare", c => { Serialized(c, "landingSpotController", landingSpots); c.executeAtStart = true; });
        });
        Host.Step();

        Assert.Equal(new List<string> { "ScareAll" }, landingSpots.GetComponent<FlockReceiver>().messages);
    }

    /// <summary>Stands in for the bird flock asset, which the game reaches only by SendMessage.</summary>
    class FlockReceiver : MonoBehaviour
    {
        public List<string> messages = new List<string>();

        void ScareAll()
        {
            messages.Add("ScareAll");
        }
    }
}
