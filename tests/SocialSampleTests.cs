/*
 * Drives the SocialSample scene through a scripted Run and checks the screen dumps and log text
 * that each step returns. The test walks the Facebook topic (login, connection check and app
 * friend request), then the Share topic, then the Twitter topic. It ends by requiring that the
 * engine recorded no errors.
 */
using Gree.Unity;
using Xunit;

public class SocialSampleTests
{
    // Menu buttons: Facebook (216,125), Twitter (640,125), Share (1063,125).
    // The plugin's connected state lasts for the process, so the "before Login" checks run only
    // when no test has logged in to Facebook yet.
    [Fact]
    public void TopicsSwitchAndEachButtonCallsItsDialogWithTheShownValues()
    {
        Run run = new Run("SocialSample");
        Assert.Contains("log: Properties Loaded", run.All);
        // The first screen dump is taken after a 0.1 wait, and it shows Facebook as the starting
        // topic.
        string screen = run.Do("wait 0.1", "screen");
        Assert.Contains("window (0,180,1280,530) \"Facebook\"", screen);
        Assert.Contains("\"Send Facebook app invitation\"", screen);

        if (!UnityToNativeSocial.HasFacebookConnected())
        {
            Assert.Contains("Is Faceboook connected?: False", run.Do("click 170 345"));
            // Before login, sharing still logs the dialog call with its default message "Look at
            // this!!", but the result is OnError; clicking 216 125 then returns to the Facebook
            // topic.
            string failed = run.Do("click 1063 125", "click 170 415");
            Assert.Contains("DialogShareOnFacebook(title=Share!, description=Share with your friends, message=Look at this!!", failed);
            Assert.Contains("log: SocialSample - OnError", failed);
            run.Do("click 216 125");
        }
        // Clicking 170 265 logs in, and the connection check then reports True.
        Assert.Contains("log: SocialSample - OnSucceed", run.Do("click 170 265"));
        Assert.Contains("Is Faceboook connected?: True", run.Do("click 170 345"));
        // Clicking 600 422 focuses the invitation field, so the typed text becomes the request
        // message.
        string request = run.Do("click 600 422", "type Play with me", "click 170 455");
        // Removing carriage returns lets the two log lines match with a plain newline whatever
        // line ending the output uses.
        Assert.Contains("log: Social: DialogFacebookAppFriendRequest(message=Play with me)\nlog: SocialSample - OnSucceed", request.Replace("\r", ""));

        screen = run.Do("click 1063 125", "screen");
        Assert.Contains("window (0,180,1280,530) \"Share\"", screen);
        Assert.Contains("button (20,630,300,30) \"Share on Twitter\"", screen);
        // The typed text replaces the default message, and the share now succeeds because of the
        // earlier login.
        string shared = run.Do("click 600 322", "type Hello there", "click 170 415");
        Assert.Contains("DialogShareOnFacebook(title=Share!, description=Share with your friends, message=Hello there, imageUrl=http://", shared);
        Assert.Contains("log: SocialSample - OnSucceed", shared);

        screen = run.Do("click 640 125", "screen");
        Assert.Contains("window (0,180,1280,530) \"Twitter\"", screen);
        Assert.Contains("\"Find Twitter friends\"", screen);
        // Switching to Twitter must remove the Facebook share button, so the topics replace each
        // other rather than stack.
        Assert.DoesNotContain("Share with Facebook", screen);
        Assert.Empty(UnityEngine.Engine.Errors);
    }
}
