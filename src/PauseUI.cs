/*
 * A panel with no behaviour beyond the GameUIPanel base.
 */
using UnityEngine;

public class PauseUI : GameUIPanel 
{

}
