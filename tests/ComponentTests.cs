/*
 * Plays the bike-switch and main-game scenes through the Play and Engine test hosts. The tests
 * check what scene objects hold, what the stub logs and what Gizmos records. They cover four
 * things: switching bikes hands camera and control to one bike, showing a bike hides the others, a
 * light's trail and a mirror follow their inputs, and the path gizmos rename and colour the nodes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void CurrentBikeActiveGivesCameraAndControlToOneBike()
    {
        Play.Start("Bike_Switch");
        Play.Click("BikeSwitch.CurrentBikeActive", 1);
        BikeCamera cam = Play.Get<BikeCamera>();
        BikeControl b = Play.Obj("Bike_B").GetComponent<BikeControl>();
        // Index 1 picks the second bike, so the camera must take Bike_B's transform and the same
        // view and rider objects its settings hold, while neither other bike keeps control.
        Assert.Same(b.transform, cam.target);
        Assert.Same(b.bikeSetting.cameraSwitchView, cam.cameraSwitchView);
        Assert.Same(b.bikeSetting.bikerMan, cam.BikerMan);
        Assert.True(b.activeControl);
        Assert.False(Play.Obj("Bike_A").GetComponent<BikeControl>().activeControl || Play.Obj("Bike_C").GetComponent<BikeControl>().activeControl);

        Play.Click("Change_Bikes.ChangeBike", 1);
        // Full throttle for three seconds on each chosen bike; the log must then hold exactly two
        // crash lines, B before C, so Bike_A, never driven, must not crash.
        Engine.SetAxis("Vertical", 1f);
        Play.Wait(3f);
        Play.Click("BikeSwitch.CurrentBikeActive", 2);
        Play.Click("Change_Bikes.ChangeBike", 2);
        Play.Wait(3f);
        Assert.Equal(new[] { "Bike_B crashed into Wall", "Bike_C crashed into Wall" }, Engine.log.Where(l => l.Contains("crashed")));
    }

    [Fact]
    public void ChangeBikeShowsOneBikeNextBikeWrapsAndABadIndexIsLogged()
    {
        Play.Start("Bike_Switch");
        // Visibility of each bike in order; only the bike at the chosen index may be shown.
        Assert.Equal(new[] { true, false, false }, new[] { "Bike_A", "Bike_B", "Bike_C" }.Select(Play.Shown));
        Play.Click("Change_Bikes.ChangeBike", 2);
        Assert.Equal(new[] { false, false, true }, new[] { "Bike_A", "Bike_B", "Bike_C" }.Select(Play.Shown));
        Assert.Equal("Bike_C", Play.Get<BikeCamera>().target.name);
        // From Bike_C, the last of the three, NextBike wraps back to Bike_A.
        Play.Click("Change_Bikes.NextBike");
        Assert.Equal("Bike_A", Play.Get<BikeCamera>().target.name);
        Play.Click("Change_Bikes.ChangeBike", 3);
        // Index 3 is past the last bike, so the stub's LogError gives the "Error: " line seen
        // here, and Bike_A stays shown.
        Assert.True(Play.Logged("Error: Invalid value passed in bike switching."));
        Assert.True(Play.Shown("Bike_A"));
    }

    [Fact]
    public void FollowLightHidesTheTrailInLowLightAndTheMirrorFacesItsTarget()
    {
        Play.Start("Bike_Switch");
        FollowLight fl = Play.Get<FollowLight>();
        // 0.2 must hide the trail and 0.3 show it again, so the switch point lies between them;
        // one Engine.Frame lets the component see each value.
        fl.target.intensity = 0.2f;
        Engine.Frame();
        Assert.False(fl.tr.enabled);
        fl.target.intensity = 0.3f;
        Engine.Frame();
        Assert.True(fl.tr.enabled);

        RearLookAt mirror = Play.Get<RearLookAt>();
        mirror.position = new Vector3(0, -1.3f, 0);
        Engine.Frame();
        Assert.Equal(Vector3.forward, mirror.transform.localRotation * Vector3.forward);
        mirror.position = new Vector3(-0.8f, -1.3f, -0.8f);
        Engine.Frame();
        // The precision argument 1 compares to one decimal place, so the yaw must round to 270.0.
        Assert.Equal(270f, mirror.transform.localRotation.eulerAngles.y, 1);
    }

    [Fact]
    public void GizmosNameAndColourThePathNodesAndDrawTheGizmoObject()
    {
        Play.Start("Main_Game");
        AI_Path path = Play.Get<AI_Path>();
        // Node 4 is renamed first, so the assertion below shows that drawing gives each node back
        // its Node_ name by index.
        path.nodes[4].name = "Checkpoint";
        Engine.DrawGizmos();
        Assert.Equal(Enumerable.Range(0, 11).Select(i => "Node_" + i), path.nodes.Select(n => n.name));
        // Eleven nodes joined in order give ten lines.
        Assert.Equal(10, Gizmos.drawn.Count(d => d.kind == "Line"));
        Color[] spheres = Gizmos.drawn.Where(d => d.kind == "WireSphere").Select(d => d.color).ToArray();
        Assert.Equal(Color.green, spheres[2]);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), spheres[6]);
        Assert.Equal(Color.white, spheres[0]);

        GizmoObject g = Play.Get<GizmoObject>();
        g.GSize = 2f;
        Engine.DrawGizmos();
        Gizmos.Drawing ray = Gizmos.drawn.Single(d => d.kind == "Ray"), cube = Gizmos.drawn.Single(d => d.kind == "Cube");
        Assert.Equal(g.transform.position, ray.a);
        // The stub stores a ray's direction rather than its end in b, and a cube's size, so GSize
        // 2 gives (2, 2, 2).
        Assert.Equal(new Vector3(0, 0, 0.5f), ray.b);
        Assert.Equal(g.transform.position, cube.a);
        Assert.Equal(new Vector3(2, 2, 2), cube.b);
    }
}
