// Stand-in for the OpenFeint/GREE social plugin: the native Facebook and Twitter dialogs.
// No sign-in service is used: each dialog logs what it was asked and answers its callback at once.
using UnityEngine;

namespace Gree.Unity
{
    public static class UnityToNativeSocial
    {
        private static bool facebookConnected;
        private static bool twitterConnected;

        public static void DialogShareOnTwitter(string title, string description, string message, string imageUrl, string linkUrl, BasicCallback callback)
        {
            Debug.Log("Social: DialogShareOnTwitter(title=" + title + ", description=" + description + ", message=" + message + ", imageUrl=" + imageUrl + ", linkUrl=" + linkUrl + ")");
            Answer(callback, twitterConnected);
        }

        public static void DialogShareOnFacebook(string title, string description, string message, string imageUrl, string linkUrl, BasicCallback callback)
        {
            Debug.Log("Social: DialogShareOnFacebook(title=" + title + ", description=" + description + ", message=" + message + ", imageUrl=" + imageUrl + ", linkUrl=" + linkUrl + ")");
            Answer(callback, facebookConnected);
        }

        public static void DialogFacebookAppFriendRequest(string message, BasicCallback callback)
        {
            Debug.Log("Social: DialogFacebookAppFriendRequest(message=" + message + ")");
            Answer(callback, facebookConnected);
        }

        public static void DialogFacebookAppFriendInvitation(string message, BasicCallback callback)
        {
            Debug.Log("Social: DialogFacebookAppFriendInvitation(message=" + message + ")");
            Answer(callback, facebookConnected);
        }

        public static void DialogFindFriendsFromTwitter(string message, BasicCallback callback)
        {
            Debug.Log("Social: DialogFindFriendsFromTwitter(message=" + message + ")");
            Answer(callback, twitterConnected);
        }

        public static void DialogFacebookAuthentication(BasicCallback callback)
        {
            Debug.Log("Social: DialogFacebookAuthentication()");
            facebookConnected = true;
            Answer(callback, true);
        }

        public static void DialogTwitterAuthentication(BasicCallback callback)
        {
            Debug.Log("Social: DialogTwitterAuthentication()");
            twitterConnected = true;
            Answer(callback, true);
        }

        public static bool HasFacebookConnected()
        {
            return facebookConnected;
        }

        public static bool HasTwitterConnected()
        {
            return twitterConnected;
        }

        private static void Answer(BasicCallback callback, bool succeeded)
        {
            if (succeeded)
            {
                callback.OnSucceed();
            }
            else
            {
                callback.OnError();
            }
        }
    }
}
