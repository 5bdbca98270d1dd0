/*
 * Opens a Twitter share page with fixed test text on click.
 */
using UnityEngine;

public class ShareTest : MonoBehaviour
{
    void OnMouseUpAsButton()
    {
        Share.ShareToTwitter("testidsffdskjsdkgayksgfylsdaiygfuksadgufy töötti");
    }
}
