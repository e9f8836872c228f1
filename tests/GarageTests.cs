/*
 * Checks the garage camera as it orbits the car model: automatic turning, touch dragging that
 * pauses the orbit within pitch limits, and zoom by wheel and pinch within distance limits. Cam
 * looks up GarageCamera again on each read.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
    static Transform Cam
    {
        get { return GameObject.Find("GarageCamera").transform; }
    }

    [Fact]
    public void CameraCirclesTheCarLookingAtIt()
    {
        Play.Launch(1);
        Play.Do("wait 0.1");
        float yaw = Cam.eulerAngles.y;
        Play.Do("wait 2");
        // 10 degrees in 2 s is 5 degrees a second. The camera stays 4 units away, so its forward
        // equals toCar divided by 4.
        Assert.Equal(yaw + 10f, Cam.eulerAngles.y, 2);
        Vector3 toCar = GameObject.Find("CarModel").transform.position - Cam.position;
        Assert.Equal(4f, toCar.magnitude, 3);
        Assert.Equal(Cam.forward, toCar * 0.25f);
    }

    [Fact]
    public void DragTurnsItAndPausesTheOrbitWithinPitchLimits()
    {
        Play.Launch(1);
        Play.Do("wait 0.1");
        float yaw = Cam.eulerAngles.y;
        // A 10 by 5 drag turns yaw by 35 and sets pitch to 12.5. The orbit must then hold for at
        // least 0.9 s and resume by 1.4 s. Large drags clamp pitch to 80 and 10.
        Play.Do("touch 10 5");
        Assert.Equal(yaw + 35f, Cam.eulerAngles.y, 0);
        Assert.Equal(12.5f, Cam.eulerAngles.x, 2);
        yaw = Cam.eulerAngles.y;
        Play.Do("wait 0.9");
        Assert.Equal(yaw, Cam.eulerAngles.y, 2);
        Play.Do("wait 0.5");
        Assert.True(Cam.eulerAngles.y > yaw + 1f);
        Play.Do("touch 0 -200");
        Assert.Equal(80f, Cam.eulerAngles.x, 2);
        Play.Do("touch 0 400");
        Assert.Equal(10f, Cam.eulerAngles.x, 2);
    }

    [Fact]
    public void WheelAndPinchZoomWithinLimits()
    {
        Play.Launch(1);
        MouseOrbitImproved orbit = Cam.GetComponent<MouseOrbitImproved>();
        Play.Do("wait 0.1", "scroll 0.1");
        // From 4, a 0.1 scroll gives 4.4, i.e. 4 units per wheel unit, and distance clamps to the
        // range 2 to 6. A 40 pinch moves 2 units, so 6 goes to 4 and -100 clamps to 2.
        Assert.Equal(4.4f, orbit.distance, 3);
        Play.Do("scroll 1");
        Assert.Equal(6f, orbit.distance);
        Play.Do("pinch -40");
        Assert.Equal(4f, orbit.distance, 3);
        Play.Do("pinch -100");
        Assert.Equal(2f, orbit.distance);
        Play.Do("pinch 40");
        Assert.Equal(4f, orbit.distance, 3);
    }
}
