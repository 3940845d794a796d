/*
 * Fills one leaderboard row from a score record: the name, place and score text, a Facebook
 * profile picture fetched asynchronously, and a highlight color when the row matches this player's
 * stored Facebook id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScoreEntry : MonoBehaviour {
    public Text nameLabel, placeLabel, scoreLabel;
    public Image avatar;

    public Color ownColor;


    public void SetValues(IDictionary<string, object> values, int place) {
        // Expects values to hold a "user" dictionary with "name" and "id", plus a "score" entry.
        IDictionary<string, object> user = values["user"] as IDictionary<string, object>;
        nameLabel.text = user["name"].ToString();
        placeLabel.text = place.ToString();
        scoreLabel.text = values["score"].ToString();

        // download profile picture;
        Dictionary<string, string> args = new Dictionary<string, string>();
        string userID = user["id"].ToString();
        // The avatar arrives later in AvatarCallback, after the labels are already set.
        Facebook.Unity.FB.API(GetPictureURL(userID, 128, 128), Facebook.Unity.HttpMethod.GET, AvatarCallback, args);

        string myFacebookID = EncryptedPlayerPrefs.GetString(GameConstants.FACEBOOK_ID);
        if(userID == myFacebookID) {
            GetComponent<Image>().color = ownColor;
        } else {
            GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Adds only the size and type parameters that are given; with none it returns just
    /// "/id/picture".
    /// </summary>
    public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null) {
        string url = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : string.Empty;
        query += height != null ? "&height=" + height.ToString() : string.Empty;
        query += type != null ? "&type=" + type : string.Empty;
        if (query != string.Empty)
            url += "?g" + query;
        return url;
    }

    void AvatarCallback(Facebook.Unity.IGraphResult r) {
        if(r.Texture != null) {
            // The fixed 128 by 128 rect matches the picture size requested in SetValues.
            avatar.sprite = Sprite.Create(r.Texture, new Rect(0, 0, 128, 128), new Vector2(0, 0));
        } else {
            Facebook.Unity.FacebookLogger.Warn("Failed to load user avatar");
        }
        
    }

}
