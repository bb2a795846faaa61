/*
 * Brakes AI-tagged cars while they stay inside this trigger volume. Each physics step of overlap,
 * it finds the AICarScript on the collider's root object and sets that car's inSector flag, its
 * rear-wheel brake torque and its isBreaking flag. Leaving the volume clears all three.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("CarPhys/AIScripts/AIBrakeSector")]
public class AIBrakeSector : MonoBehaviour
{
    public virtual void OnTriggerStay ( Collider other  ) 
    {
        if ( (other.tag == "AI") )
        {
            // Every collider tagged "AI" is expected to have an AICarScript on its root object,
            // since the result of GetComponent is dereferenced without a check.
            float carSpeed = ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).speed;
            // With minCarSpeed 40, a car at 40 gets maxBreakTorque on both rear wheels, and a car
            // at 39 has its brakes released.
            if ( carSpeed >= minCarSpeed )
            {
                ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).inSector = true;
                ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).wheelRR.brakeTorque = maxBreakTorque;
                ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).wheelRL.brakeTorque = maxBreakTorque;
            }
            else {
                ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).inSector = false;
                ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).wheelRR.brakeTorque = 0;
                ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).wheelRL.brakeTorque = 0;
            }
            ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).isBreaking = true;
        }
    }
    
    public virtual void OnTriggerExit ( Collider other  ) 
    {
        if ( (other.tag == "AI") )
        {
            ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).inSector = false;
            ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).wheelRR.brakeTorque = 0;
            ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).wheelRL.brakeTorque = 0;
            ((AICarScript)other.transform.root.GetComponent(typeof(AICarScript))).isBreaking = false;
        }
    }
    
    public virtual void Main (  ) 
    {
    }
    
    /// <summary>
    /// Both values start at 0, so nothing brakes until they are set on the component.
    /// </summary>
    public float maxBreakTorque = (float)0;
    public float minCarSpeed = (float)0;
}
