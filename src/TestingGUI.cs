/*
 * Holds an inspector reference to an AwarenessGameManager and has no behaviour.
 */
using UnityEngine;

public class TestingGUI : MonoBehaviour 
{

    public AwarenessGameManager testManager;
}
