/*
 * Tracks which offensive and defensive players are inside this zone's trigger region, based on
 * collider tags, and runs in edit mode as well. In a zone marked Deepest, a receiver who leaves
 * while moving mostly forward is also recorded as going deep. ZoneEmpty and ZoneCount count
 * receivers inside plus receivers going deep, and ignore defenders. ResetZone makes sure the lists
 * exist and empties all three.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class DefensiveZone : MonoBehaviour
{

    public int ZoneID;
    public Transform ZoneTriggerRegion;
    public Transform PlayerAlignment;

    public TMPro.TextMeshPro ZoneIDDisplay;

    public ZoneTypes ZoneType;

    public List<ZonePlayer> ReceiversInZone;
    public List<ZonePlayer> DefendersInZone;
    public List<ZonePlayer> ReceiversGoingDeep;


    public enum ZoneTypes { None, Shallow, Deepest}

    public Vector3 ZonePosition{
        // Offsets the region's position by half its local z scale along world z. With a scale of
        // 10, the point lies 5 units ahead.
        get{ return ZoneTriggerRegion.position + new Vector3(0f,0f,ZoneTriggerRegion.localScale.z * 0.5f);}
    }
    
    public Vector3 PlayerAlignmentPos{
        get{ return PlayerAlignment.position;}
    }


    void Awake() {        
        
        InitializeLists();
    }

    void OnRenderObject() {
    }

    void InitializeLists(){
        // Only the first list is tested, and all three are created together when it is null.
        if(ReceiversInZone == null){ 
            ReceiversInZone = new List<ZonePlayer>();
            DefendersInZone = new List<ZonePlayer>();
            ReceiversGoingDeep = new List<ZonePlayer>();
        }     
    }
    
    public void ResetZone() {
        InitializeLists();
        ReceiversInZone.Clear();
        DefendersInZone.Clear();
        ReceiversGoingDeep.Clear();
    }
    
    public bool ZoneEmpty() {
        if(ReceiversInZone.Count > 0 || ReceiversGoingDeep.Count > 0)
            return false;
        
        return true;
    }
    
    public int ZoneCount() {
        return ReceiversInZone.Count + ReceiversGoingDeep.Count;
    }

    
    public void OnTriggerEnter(Collider other){
        // Colliders carrying a Rigidbody are ignored, and colliders with tags other than the two
        // below are ignored as well.
        if(other.GetComponent<Rigidbody>() != null)
            return;

        if(other.tag == "OffensivePlayer"){
            // A new entry is added on every enter, with no duplicate check, so repeated entries
            // stack up and each exit removes only one of them.
            ZonePlayer newPlayer = new ZonePlayer();
            newPlayer.Player = other.GetComponent<FP_Controller_Base>();
            ReceiversInZone.Add(newPlayer);

        }       
        else if(other.tag == "DefensivePlayer"){
            ZonePlayer newPlayer = new ZonePlayer();
            newPlayer.Player = other.GetComponent<FP_Controller_Base>();
            DefendersInZone.Add(newPlayer);

        }

    }

    public void OnTriggerExit(Collider other){
        if(other.GetComponent<Rigidbody>() != null)
            return;

        //Determine if player is running deep and ready to be acquired.
        //In this case, deep = outside the zone and not moving back in the zone, but in a general fwd velocity
        if(other.tag == "OffensivePlayer"){

            // The receiver is removed from the in-zone list whether or not it counts as going
            // deep.
            RemovePlayerFromList(other.gameObject, ReceiversInZone);
       
            bool deepEnough = false;
            ZonePlayer deepPlayer = null;

            if(ZoneType == ZoneTypes.Deepest){

                // An angle under 75 degrees from world forward means the receiver is heading
                // mostly down the field. A receiver moving straight sideways measures 90 degrees
                // and is not recorded.
                float velAngle = Vector3.Angle(Vector3.forward, other.GetComponent<FP_Controller_Base>().Motor.CurrentVelocity.normalized);

                if(velAngle < 75f){
                    deepPlayer = new ZonePlayer();
                    deepPlayer.Player = other.GetComponent<FP_Controller_Base>();
                    deepEnough = true;
                }
            }

            if(deepEnough && deepPlayer != null){
                // Entries in this list are removed only by ResetZone, not when the receiver later
                // re-enters.
                ReceiversGoingDeep.Add(deepPlayer);
            }
        }

        else if(other.tag == "DefensivePlayer"){
            RemovePlayerFromList(other.gameObject, DefendersInZone);
        }

    }

    public void ToggleZoneRenderer(bool isVisible){
        ZoneTriggerRegion.GetComponent<Renderer>().enabled = isVisible;
        ZoneIDDisplay.GetComponent<Renderer>().enabled = isVisible;
    }

    public void ShowPreview(bool isVisible) {

        // Only direct children of the trigger region are toggled.
        foreach(Transform child in ZoneTriggerRegion){
            child.gameObject.SetActive(isVisible);
        }

    }

    public void LogZonePlayers() {
        string tempText = "InZone " + ZoneID + " : " ;
        foreach (ZonePlayer player in ReceiversInZone) {
            tempText += player.Player.gameObject.name + ", ";
        }

        tempText += " GoingDeep: ";

        foreach (ZonePlayer player in ReceiversGoingDeep) {
            tempText += player.Player.gameObject.name + ", ";
        }

        Debug.Log(tempText);
    }


    void UpdateRegionNumber(){
        ZoneIDDisplay.text = ZoneID.ToString();
    }
    
    void RemovePlayerFromList(GameObject player, List<ZonePlayer> list){
        // Matches by GameObject and removes the first match only, which pairs each exit with a
        // single earlier enter.
        for(int i = 0; i < list.Count; i++){
            if(list[i].Player.gameObject == player){
                list.RemoveAt(i);
                break;
            }
        }
    }

}
