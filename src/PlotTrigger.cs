/*
 * A trigger collider that raises the plot event for its PlotID when the main player enters. It
 * stays enabled only while PlotManager.PlotID is below that id, so plots already reached do not
 * fire again.
 */
using UnityEngine;

public class PlotTrigger : MonoBehaviour {

	 public int PlotID;
	 
	 void OnEnable()
	 {
	    if (PlotManager.PlotID < PlotID)
	    {
	        collider.enabled = true;
        }
	    else
	    {
	        collider.enabled =false;
        }
	 }

     void OnTriggerEnter(Collider other)
     {
         if (other.CompareTag("Player") && other.gameObject.GetComponent<Player>().PlayerID == GameData.MainPlayerID)
         {
             // Disabled first so one entry raises the event once.
             collider.enabled = false;
             GameEventManager.TriggerPlot(PlotID);
         }
     }

}
