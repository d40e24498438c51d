/*
 * Builds a Facebook-type social player ("fb") from a dictionary with id and name keys, or from an
 * id and alias given directly, and loads that player's cached profile photo from local storage.
 * getProfilePhoto first checks hasProfilePhoto, which resolves the file through
 * getProfilePhotoPath, then decodes the bytes into a texture.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookPlayerObj : SocialPlayerObj
{
    public FacebookPlayerObj(Dictionary<string, object> dict)
    {
        // A missing "id" leaves socialId unset, and a non-string id becomes null through the as
        // cast.
        if(dict.ContainsKey("id"))
        {
            socialId  = dict["id"] as string;
        }

        // Both name parts are required; "Ann" and "Lee" give "Ann Lee" as both displayName and
        // alias.
        if(dict.ContainsKey("first_name") && dict.ContainsKey("last_name"))
        {
            displayName = alias = dict["first_name"] + " " + dict["last_name"];
        }
    }

    public FacebookPlayerObj(IDictionary<string, object> dict)
    {
        if(dict.ContainsKey("id"))
        {
            socialId  = dict["id"] as string;
        }

        if(dict.ContainsKey("first_name") && dict.ContainsKey("last_name"))
        {
            displayName = alias = dict["first_name"] + " " + dict["last_name"];
        }
    }

    public FacebookPlayerObj(string _socialId, string _alias)
    {
        socialId = _socialId;
        displayName = alias = _alias;
    }

    public override string socialAccountType { get { return "fb"; } }

    public override bool hasProfilePhoto()
    {
        return File.Exists(getProfilePhotoPath());
    }

    public override Texture2D getProfilePhoto()
    {
        if (!hasProfilePhoto())
            return null;

        byte[] data = System.IO.File.ReadAllBytes(getProfilePhotoPath());
        // The 0x0 size is only a start, since LoadImage resizes the texture to the decoded image.
        Texture2D tex = new Texture2D(0, 0);

        // Bytes that cannot be decoded give null instead of a blank texture.
        if (!tex.LoadImage(data))
            return null;

        return tex;
    }

    public override string getProfilePhotoPath()
    {
        if (_profilePhotoPath == null)
        {
            // The path is built once and cached, so a later change to socialId does not move it.
            // It is where FacebookControl caches a friend's picture, e.g. "profilePhotos/12_small.png".
            _profilePhotoPath = Path.Combine(Application.persistentDataPath, "profilePhotos", string.Format("{0}_small.png", socialId));
        }

        return _profilePhotoPath;
    }
}
