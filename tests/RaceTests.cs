using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void RivalsRideTheReverseTrackToTheEnd()
    {
        Play.Start("Main_Game");
        Play.Click("Menu_Manager.ChooseLevel", 2);
        AI_Movement[] rivals = Engine.objects.Select(g => g.GetComponent<AI_Movement>()).Where(a => a != null).ToArray();
        Assert.Equal(3, rivals.Length);
        Assert.All(rivals, r => Assert.Equal(400f, r.transform.position.z));

        Play.Wait(30f);

        Assert.All(rivals, r => Assert.True(r.completedRace));
        Assert.All(rivals, r => Assert.True(r.transform.position.z < 40f));
        Assert.False(Play.Logged("Error"));
    }
}
