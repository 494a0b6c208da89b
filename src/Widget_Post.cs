using UnityEngine;

/// <summary>
/// Base of the widgets drawn into a posted picture (Screen_PicturePost.Params.WidgetParams).
/// </summary>
public class Widget_Post : MonoBehaviour
{
}
