/*
 * Tests drive an AICarScript built by Scene.Car with waypoints (10,0,10), (0,0,100) and (50,0,0),
 * and an AIBrakeSector whose values match the example program. Each test calls the script's
 * methods by hand and checks the wheel torques, steer angles, waypoint index, brake light and
 * audio pitch they leave behind. xUnit builds a new instance for each test, so every test starts
 * from a new car on which Start has already run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: AICarScript.start is static and shared, so these tests must not run at once.
public class ScriptTests
{
    readonly AICarScript car;
    readonly Collider body;

    public ScriptTests()
    {
        (car, body) = Scene.Car(new Vector3(10, 0, 10), new Vector3(0, 0, 100), new Vector3(50, 0, 0));
        car.Start();
    }

    [Fact]
    public void StartGathersRouteSetsCenterOfMassAndResetsStartFlag()
    {
        car.Fstart();
        car.Start();
        Assert.Same(car.pathGroup, car.path[0]);
        // The route is read back as x and z pairs: the group itself first, then its children in
        // order.
        Assert.Equal(new[] { (10f, 10f), (0f, 100f), (50f, 0f) }, car.path.ToArray().Select(point => (((Transform)point).position.x, ((Transform)point).position.z)));
        Assert.Equal(-0.5f, car.rigidbody.centerOfMass.y);
        Assert.False(AICarScript.start);
    }

    [Fact]
    public void UpdateSteersTowardWaypointMovesOnAndLoops()
    {
        car.Update();
        // The car sits at the origin and the first waypoint is offset (10,0,10), so x over
        // distance is sqrt(0.5), and the expected angle is 15 times that.
        Assert.Equal(15 * MathF.Sqrt(0.5f), car.wheelFL.steerAngle, 3);
        Assert.Equal(car.wheelFL.steerAngle, car.wheelFR.steerAngle);
        Assert.Equal(1, car.currentPathObj);
        car.Update();
        // Waypoint 1 at (0,0,100) has no x offset from the car, so the expected steer is zero.
        Assert.Equal(0, car.wheelFL.steerAngle);
        Assert.Equal(1, car.currentPathObj);
        // Placing the car at z 90, 10 short of waypoint 1, moves it on to index 2; the next
        // placement near (50,0,0) wraps it back to 0.
        car.transform.position = new Vector3(0, 0, 90);
        car.Update();
        Assert.Equal(2, car.currentPathObj);
        car.transform.position = new Vector3(40, 0, 0);
        car.Update();
        Assert.Equal(0, car.currentPathObj);
    }

    [Fact]
    public void FstartOnAnyCarDrivesEveryControlledCar()
    {
        // A second car with a one-point route; Fstart on it must still reach the first car.
        AICarScript other = Scene.Car(new Vector3(0, 0, 0)).car;
        // Nonzero brake torques show that Update clears them once driving starts.
        car.wheelRL.brakeTorque = car.wheelRR.brakeTorque = 9;
        other.Fstart();
        car.Update();
        // Only the rear wheels get torque; the order is FL, FR, RL, RR.
        Assert.Equal(new[] { 0f, 0f, 50f, 50f }, MotorTorques());
        Assert.Equal((0f, 0f), (car.wheelRL.brakeTorque, car.wheelRR.brakeTorque));
    }

    [Fact]
    public void NoTorqueAfterFstopOrWithoutIsControll()
    {
        car.isControll = false;
        car.Fstart();
        car.Update();
        Assert.Equal(new float[4], MotorTorques());
        car.isControll = true;
        car.Fstop();
        car.Update();
        Assert.Equal(new float[4], MotorTorques());
    }

    [Fact]
    public void CarbreakStopsTheCar()
    {
        car.carbreak();
        Assert.Equal(0, car.maxTorque);
        Assert.Equal(0, car.speed);
    }

    [Fact]
    public void BrakeLightFollowsIsBreaking()
    {
        car.isBreaking = true;
        car.Update();
        Assert.Same(car.activeBreakLight, car.breakingMesh.material);
        car.isBreaking = false;
        car.Update();
        Assert.Same(car.idleBreakLight, car.breakingMesh.material);
    }

    [Fact]
    public void PitchRunsFromOneAtEachThresholdAndIsLogged()
    {
        StringWriter log = new StringWriter();
        // Console output is captured because the stub's Debug.Log writes through
        // Console.WriteLine.
        Console.SetOut(log);
        car.speed = 60;
        car.Update();
        // Against gear ratios 40, 80, 120 and 160, speeds 60, 10 and 180 are expected to give
        // pitches 1.5, 1.25 and 2.5.
        Assert.Equal(1.5f, car.audio.pitch);
        car.speed = 10;
        car.Update();
        Assert.Equal(1.25f, car.audio.pitch);
        car.speed = 180;
        car.Update();
        Assert.Equal(2.5f, car.audio.pitch);
        Assert.Equal($"1.5{Environment.NewLine}1.25{Environment.NewLine}2.5{Environment.NewLine}", log.ToString());
    }

    [Fact]
    public void BrakeZoneBrakesCarsAtMinCarSpeedAndReleasesSlowerOnes()
    {
        AIBrakeSector zone = Zone();
        car.speed = 50;
        zone.OnTriggerStay(body);
        // A speed equal to minCarSpeed still brakes, at the zone's full 200.
        Assert.Equal((200f, 200f, true, true), (car.wheelRL.brakeTorque, car.wheelRR.brakeTorque, car.inSector, car.isBreaking));
        car.speed = 49;
        zone.OnTriggerStay(body);
        // Below minCarSpeed the brakes and inSector are released, but isBreaking stays true.
        Assert.Equal((0f, 0f, false, true), (car.wheelRL.brakeTorque, car.wheelRR.brakeTorque, car.inSector, car.isBreaking));
    }

    [Fact]
    public void LeavingBrakeZoneReleasesBrakesAndLight()
    {
        AIBrakeSector zone = Zone();
        zone.OnTriggerStay(body);
        zone.OnTriggerExit(body);
        Assert.Equal((0f, 0f, false, false), (car.wheelRL.brakeTorque, car.wheelRR.brakeTorque, car.inSector, car.isBreaking));
    }

    [Fact]
    public void BrakeZoneLeavesCollidersNotTaggedAIAlone()
    {
        AIBrakeSector zone = Zone();
        // The rear wheel's object is tagged "Untagged", unlike the body tagged "AI".
        zone.OnTriggerStay(car.wheelRL);
        Assert.Equal((0f, false, false), (car.wheelRL.brakeTorque, car.inSector, car.isBreaking));
        car.isBreaking = true;
        zone.OnTriggerExit(car.wheelRL);
        Assert.True(car.isBreaking);
    }

    AIBrakeSector Zone()
    {
        AIBrakeSector zone = new GameObject().AddComponent<AIBrakeSector>();
        zone.maxBreakTorque = 200;
        zone.minCarSpeed = 50;
        return zone;
    }

    float[] MotorTorques() => new[] { car.wheelFL.motorTorque, car.wheelFR.motorTorque, car.wheelRL.motorTorque, car.wheelRR.motorTorque };
}
