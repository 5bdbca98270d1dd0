/*
 * Builds share links and opens them with Application.OpenURL. One is a Facebook feed dialog
 * carrying a caption, a description and two store links; the other is a Twitter share page with
 * the tweet text followed by the store links. The variable parts are percent-escaped with
 * Uri.EscapeUriString before they are joined into the query.
 */
using System;
using UnityEngine;

public static class Share {

    static string fbAppId = "YOUR_FACEBOOK_APP_ID";
    static string imageUrl = string.Empty;
    static string fbShareUrl = string.Empty;
    static string fbRedirectUrl = string.Empty;
    static string name = string.Empty;
    static string caption = "Sir Dashing";
    static string twitterShareUrl = string.Empty;
    static string wpStoreLink = "http://links.example/game_wp";
    static string androidStoreLink = "http://links.example/game_android";


    /// <summary>
    /// Opens the Facebook feed dialog with the given description.
    /// </summary>
    /// <param name="description"></param>
    public static void ShareToFB(string description) {

        // The dialog returns the user to the Facebook home page, and the link field points at the
        // Windows Phone store entry.
        Application.OpenURL("https://www.facebook.com/dialog/feed?" +
            "app_id=" + Uri.EscapeUriString(fbAppId) +
            "&diplay=touch" +
            "&caption=" + Uri.EscapeUriString(caption) +
            "&redirect_uri=" + Uri.EscapeUriString("https://www.facebook.com") +
            "&description=" + Uri.EscapeUriString(description) + Uri.EscapeUriString(" Try Sir Dashing on Android: ") + Uri.EscapeUriString(androidStoreLink) + Uri.EscapeUriString(" and Windows Phone 8: ") + Uri.EscapeUriString(wpStoreLink) +
            "&link=" + Uri.EscapeUriString(wpStoreLink));
    }

    public static void WPShareToFB(string description)
    {
    }

    public static void ShareToTwitter(string tweet) {
        Application.OpenURL("http://twitter.com/share?text=" + Uri.EscapeUriString(tweet) + " Try it on Android: " + Uri.EscapeUriString(androidStoreLink) + " or Windows Phone 8: " + Uri.EscapeUriString(wpStoreLink));
    }
}
