/*
 * Declares an empty component; attaching it adds no behaviour to objects.
 */
#region

using ObroVio;
using ObroVio.ExtensionMethods;
using UnityEngine;

#endregion

public class AttentionGameGUI : MonoBehaviour
{
}
