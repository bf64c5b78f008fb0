using UnityEngine;

public class ExampleVisionBlocker : MonoBehaviour {
    /// <summary>
    /// MeshRenderer is the mesh renderer that is used to hide and show this object.
    /// </summary>
    public MeshRenderer meshRenderer;
    /// <summary>
    /// How long it takes for model to disappear when it has left fog of war vision.
    /// </summary>
    public float TurnOffDelay;
    private bool Hide;
    private float StartTime;
    /// <summary>
    /// Faction is the faction this object belongs to. If it differs from "FogOfWar.RevealFaction" then this
    /// object is hidden while it is outside of the revealing faction's vision. If it matches the revealing faction
    /// then this object is always shown.
    /// To set which faction is your main faction,use "FogOfWar.RevealFaction" and set it to your faction using FogOfWar.Players.
    /// </summary>
    public FogOfWar.Players Faction = FogOfWar.Players.Player01;
    // Use this for initialization
    public void OnEnable () {
        //find gameobjects mesh renderer
        meshRenderer = GetComponent<MeshRenderer>();
        //this object needs to register itself so that it can receive fog of war updates.
        FogOfWar.RegisterVisionBlocker(gameObject);
        //if it is in the reveal vision, then show it
        if (FogOfWar.IsPositionRevealedByFaction(transform.position, FogOfWar.RevealFactionInt))
        {
            meshRenderer.enabled = true;
        }
        else
        {
            // No delay here, and even own-faction objects start hidden until their next Update.
            meshRenderer.enabled = false;
        }
    }
	// Update is called once per frame
	void Update () {
        // This runs before the reveal check, so a model back in view is re-enabled later in the
        // same frame and never drawn hidden.
        if (Hide == true)
        {
            // With StartTime 10 and TurnOffDelay 2, the model is hidden from time 12 on, and it is
            // disabled again every frame while Hide stays true.
            if (Time.time >= StartTime + TurnOffDelay)
            {
                meshRenderer.enabled = false;
            }
            
        }
		if (Faction != FogOfWar.RevealFaction)
        {
            //will return true if the position is revealed by the revealing faction
            if (FogOfWar.IsPositionRevealedByFaction(transform.position, FogOfWar.RevealFactionInt))
            {
                if (Hide == true)
                {
                    // Clearing Hide means leaving view again restarts the full delay.
                    Hide = false;
                }
                meshRenderer.enabled = true;
            }
            else
            {
                // StartTime is set only when Hide first becomes true, so the delay counts from the
                // first frame out of vision.
                if (Hide == false)
                {
                    //set the start time to the current time
                    StartTime = Time.time;
                    Hide = true;
                }

                
            }
            
        }
        else
        {
            //if this object belongs to the revealing faction then it is always shown
            if (meshRenderer.enabled == false)
            {
                meshRenderer.enabled = true;
            }
            
        }

    }
    /// <summary>
    /// Tell the fog of war system not to worry about this object anymore.
    /// </summary>
    public void OnDisable()
    {
        //this object should un-register itself from receiving fog of war updates.
        FogOfWar.UnRegisterVisionBlocker(gameObject);
    }
}
