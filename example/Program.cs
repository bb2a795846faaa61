// Does the engine's part: lays the scene out in code, calls Start, then each frame the trigger calls
// and Update. With no physics, the car is moved along positions of its own, one a frame.
using System;
using UnityEngine;

var (car, body) = Scene.Car(new Vector3(10, 0, 40), new Vector3(30, 0, 80), new Vector3(0, 0, 120));
AIBrakeSector zone = new GameObject().AddComponent<AIBrakeSector>();
zone.maxBreakTorque = 200;
zone.minCarSpeed = 50;
int frame = 0;
bool wasInside = false;

car.Start();
Frame();
car.Fstart();
foreach (var (x, z, speed) in new (float, float, float)[] { (0, 10, 60), (5, 25, 90), (20, 50, 100), (25, 65, 40), (20, 90, 60), (5, 105, 100) })
{
    car.transform.position = new Vector3(x, 0, z);
    car.speed = speed;
    Frame();
}
car.carbreak();
Frame();
car.Fstop();
Frame();

// The brake zone spans z 45 to 70.
void Frame()
{
    bool inside = car.transform.position.z >= 45 && car.transform.position.z <= 70;
    if (inside) zone.OnTriggerStay(body);
    else if (wasInside) zone.OnTriggerExit(body);
    wasInside = inside;
    car.Update();
    Console.WriteLine($"frame {frame++}: waypoint {car.currentPathObj}, steer {car.wheelFL.steerAngle:0.0}/{car.wheelFR.steerAngle:0.0}, " +
        $"motor RL {car.wheelRL.motorTorque} RR {car.wheelRR.motorTorque}, brake RL {car.wheelRL.brakeTorque} RR {car.wheelRR.brakeTorque}, " +
        $"light {car.breakingMesh.material.name}, pitch {car.audio.pitch:0.00}");
}

public static class Scene
{
    // A car as a scene holds it, at the origin, and its route: the group at the first waypoint,
    // a child at each of the others.
    public static (AICarScript car, Collider body) Car(params Vector3[] waypoints)
    {
        GameObject root = new GameObject();
        AICarScript car = root.AddComponent<AICarScript>();
        root.AddComponent<Rigidbody>();
        root.AddComponent<AudioSource>();
        car.breakingMesh = root.AddComponent<Renderer>();
        car.idleBreakLight = new Material { name = "idle" };
        car.activeBreakLight = new Material { name = "active" };
        car.wheelFL = Child(root, "Untagged").AddComponent<WheelCollider>();
        car.wheelFR = Child(root, "Untagged").AddComponent<WheelCollider>();
        car.wheelRL = Child(root, "Untagged").AddComponent<WheelCollider>();
        car.wheelRR = Child(root, "Untagged").AddComponent<WheelCollider>();
        Collider body = Child(root, "AI").AddComponent<Collider>();
        GameObject group = new GameObject();
        group.transform.position = waypoints[0];
        for (int i = 1; i < waypoints.Length; i++)
            Child(group, "Untagged").transform.position = waypoints[i];
        car.pathGroup = group.transform;
        car.gearRatio = new[] { 40, 80, 120, 160 };
        car.isControll = true;
        car.centerOfMass = new Vector3(0, -0.5f, 0);
        return (car, body);
    }

    static GameObject Child(GameObject parent, string tag)
    {
        GameObject child = new GameObject(tag);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
