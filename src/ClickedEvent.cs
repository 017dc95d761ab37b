/*
 * Click event whose bool payload the achievements read as whether an enemy was hit.
 */
using UnityEngine;

public class ClickedEvent : EventBase<bool> {

}
