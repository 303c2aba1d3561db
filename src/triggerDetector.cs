using UnityEngine;
using UnityEngine.UI;

public class triggerDetector : MonoBehaviour 
{
    public bool canStay = true;

    void Awake()
    {
    }


    void Update ()
    {

        if (canStay)
        {
            // Recolors every frame from canStay; material access gives this renderer its own
            // material instance.
            this.transform.gameObject.GetComponent<Renderer>().material.color = new Color(0,1,0);
        }
        else
        {
            this.transform.gameObject.GetComponent<Renderer>().material.color = new Color(1,0,0);
        }
    }

    void OnTriggerStay (Collider col)
    {
        canStay = false;
    }

    void OnTriggerExit(Collider col)
    {
        // Any single collider leaving resets this to true, even while another collider still
        // overlaps, until that one's next stay callback.
        canStay = true;
    }
}
