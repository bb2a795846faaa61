/*
 * Drives an AI car around a looping chain of waypoints. Start copies the transforms under
 * pathGroup into path. Each Update steers the front wheels toward the current waypoint, applies
 * rear drive torque only when isControll and the shared start flag are both set, swaps the
 * brake-light material according to isBreaking, and sets the engine pitch from speed against the
 * gearRatio thresholds. AIBrakeSector writes isBreaking, inSector and the rear brake torque from
 * outside.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("CarPhys/AIScripts/AICarScript")]
public class AICarScript : MonoBehaviour
{
    /// <summary>
    /// This flag is static, so it is shared by every car: Fstart and Fstop move them all at once.
    /// Each instance's Start sets it back to false.
    /// </summary>
    [NonSerialized]
    public static bool start;
    
    /// <summary>
    /// C# field initializers run before this body, and Unity's serialized values are applied after
    /// construction.
    /// </summary>
    public AICarScript (  ) 
    {
        maxSteer = 15f;
        distFromPath = 20;
        maxTorque = 50;
        speed = 100;
        topSpeed = 150;
        decellarationSpeed = 10;
    }
	
    public virtual void Start (  ) 
    {
        rigidbody.centerOfMass = centerOfMass;
        GetPath();
        start = false;
    }
	
    public virtual void GetPath (  ) 
    {
        // GetComponentsInChildren also returns pathGroup's own transform, so pathGroup itself
        // becomes waypoint 0.
        UnityScript.Lang.Array objs = (UnityScript.Lang.Array)pathGroup.GetComponentsInChildren(typeof(Transform));
        path = new UnityScript.Lang.Array();
        foreach (Transform obj  in objs)
        {
            path.Add(obj);
        }
    }
	
    public virtual void EngineSound (  ) 
    {
        int i = 0;
        // The loop stops at the first threshold above speed, or at the last index. With {40, 80,
        // 120} and speed 60, i is 1.
        while ( i < gearRatio.Length - 1 ) {
            if ( gearRatio[i] > speed ) break;
            ++i;
        }
		
        float prevGear = 0;
        float nextGear = 0;
		
        // Below the first threshold the lower bound is 0. With speed 20, the pitch is 20/40 + 1 =
        // 1.5.
        if ( i == 0 )
            prevGear = 0;
        else 
            prevGear = gearRatio[i - 1];
		
        nextGear = gearRatio[i];
		
        // Pitch runs from 1 at the lower threshold toward 2 at the next one. With gearRatio {40,
        // 80, 120} and speed 60: (60-40)/(80-40)+1 = 1.5. Past the last threshold the last gap still
        // counts, so pitch goes on above 2.
        float gearDif = (speed - prevGear) / (nextGear - prevGear) + 1;
        Debug.Log((object)gearDif);
        audio.pitch = gearDif;
    }
	
    public virtual void Update (  ) 
    {
        GetSteer();
        // Steering runs every frame, while drive torque is applied only after the start signal.
        if ( isControll && start ) Move();
        BreakingEffect();
        EngineSound();
    }
	
    public virtual void carbreak (  ) 
    {
        maxTorque = (float)0;
        speed = (float)0;
    }
	
    public virtual void Fstart (  ) 
    {
        AICarScript.start = true;
    }
	
    public virtual void Fstop (  ) 
    {
        AICarScript.start = false;
    }
	
    public virtual void FixedUpdate (  ) 
    {
    }
	
    public virtual void GetSteer (  ) 
    {
        Transform nextPoint = (Transform)path[currentPathObj];
        Vector3 relativePos = transform.InverseTransformPoint(nextPoint.position);
        // The ratio x/magnitude is between -1 and 1, so the steer angle stays within ±maxSteer. A
        // waypoint directly to the right gives the full maxSteer.
        float newSteer = maxSteer * (relativePos.x / relativePos.magnitude);
        wheelFL.steerAngle = newSteer;
        wheelFR.steerAngle = newSteer;
        // The car advances to the next waypoint once it is within distFromPath, and the index
        // wraps to 0 so the route repeats.
        if ( relativePos.magnitude <= distFromPath ) ++currentPathObj;
        if ( currentPathObj >= path.length ) currentPathObj = 0;
    }
	
    public virtual void Move (  ) 
    {
        wheelRL.motorTorque = maxTorque;
        wheelRR.motorTorque = maxTorque;
        // This clears any brake torque on the rear wheels, including torque set by a sector, each
        // frame that Move runs.
        wheelRL.brakeTorque = 0;
        wheelRR.brakeTorque = 0;
    }
	
    public virtual void BreakingEffect (  ) 
    {
        if ( isBreaking ) breakingMesh.material = activeBreakLight; else breakingMesh.material = idleBreakLight;
    }
	
    public virtual void Main (  ) 
    {
    }
    
    public Vector3 centerOfMass;
    
    public UnityScript.Lang.Array path = null;
    
    public Transform pathGroup = null;
    
    public float maxSteer = (float)0;
    
    public WheelCollider wheelFL = null;
    
    public WheelCollider wheelFR = null;
    
    public WheelCollider wheelRL = null;
    
    public WheelCollider wheelRR = null;
    
    public int currentPathObj = (int)0;
    
    public float distFromPath = (float)0;
    
    public float maxTorque = (float)0;
    
    public float speed = (float)0;
    
    public float topSpeed = (float)0;
    
    public float decellarationSpeed = (float)0;
    
    public Renderer breakingMesh = null;
    
    public Material idleBreakLight = null;
    
    public Material activeBreakLight = null;
    
    public bool isBreaking = false;
    
    public bool inSector = false;
    
    public bool isControll;
    
    /// <summary>
    /// These are ascending speed thresholds that EngineSound uses to compute pitch. The array needs
    /// at least one entry.
    /// </summary>
    public int[] gearRatio;
}
