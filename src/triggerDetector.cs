/*
 * Colors this object's renderer green while canStay holds and red otherwise, every frame; trigger
 * contact clears canStay, and the last exit restores it.
 */
using UnityEngine;
using UnityEngine.UI;

public class triggerDetector : MonoBehaviour 
{
    public bool canStay = true;
    /// <summary>
    /// Counts colliders currently inside the trigger, which OnTriggerExit compares to zero.
    /// </summary>
    private int overlaps;

    void Awake()
    {
    }


    void Update ()
    {

        if (canStay)
        {
            this.transform.gameObject.GetComponent<Renderer>().material.color = new Color(0,1,0);
        }
        else
        {
            this.transform.gameObject.GetComponent<Renderer>().material.color = new Color(1,0,0);
        }
    }

    void OnTriggerStay (Collider col)
    {
        // Repeats each physics step while anything overlaps.
        canStay = false;
    }

    void OnTriggerEnter (Collider col)
    {
        overlaps++;
    }

    void OnTriggerExit(Collider col)
    {
        // canStay turns back to true only once the last overlapping collider has left.
        overlaps--;
        canStay = overlaps == 0;
    }
}
