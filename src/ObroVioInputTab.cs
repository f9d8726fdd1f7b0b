/*
 * Logs a fixed message whenever its onKey method is invoked.
 */
using UnityEngine;

public class ObroVioInputTab : MonoBehaviour {
				void onKey(){
						Debug.Log ("Key pressed.");
						}
				}
