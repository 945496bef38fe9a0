/*
 * Returns true when an EventSystem raycast at the mouse position hits any UI object, so callers
 * can ignore input over UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

static public class InputController
{
    static public bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
