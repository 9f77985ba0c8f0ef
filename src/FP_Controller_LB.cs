/*
 * A linebacker controller that inherits all behavior from FP_Controller_DB.
 */
using UnityEngine;

public class FP_Controller_LB : FP_Controller_DB {
	
}
