/*
 * Holds references to the player column and seven numbered text columns of one stats row, with no
 * logic of its own.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class UI_StatsRow2 : MonoBehaviour {

    public TextMeshProUGUI playerColumn;
    public TextMeshProUGUI column1;
    public TextMeshProUGUI column2;
    public TextMeshProUGUI column3;
    public TextMeshProUGUI column4;
    public TextMeshProUGUI column5;
    public TextMeshProUGUI column6;
    public TextMeshProUGUI column7;
   
}
