/*
 * Empty UiObject subtype that ShowLayer and HideLayer in UiControl manage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Layer : UiObject {

}
