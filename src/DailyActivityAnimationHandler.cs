/*
 * Receives animation-end events and clears the matching static running flag on
 * DailyActivityManager, then returns control to the manager. An activity end asks the manager to
 * show the activity's output; a result end asks it to update the activity JSON. Most animated
 * objects are destroyed when they finish, while a few named ones stay and go back to idle.
 */
using UnityEngine;

public class DailyActivityAnimationHandler : MonoBehaviour
{
    public void OnTutorialAnimationEnd()
    {
        DailyActivityManager.isTutorialRunning = false;
        Destroy(gameObject);
    }

    public void OnActivityAnimationEnd()
    {
        DailyActivityManager.isActivityRunning = false;
        // The manager is looked up on transform.root, so this object must sit under a hierarchy
        // whose root carries DailyActivityManager.
        transform.root.GetComponent<DailyActivityManager>().ShowOutputOfActivity();
        // act1, act2 and act3 are kept for reuse. Destroy is deferred to the end of the frame, so
        // the lines below still run on this object.
        if(name!="act1" && name!= "act2" && name!= "act3")
        {
            Debug.Log("destroyed game object : " + name);
            Destroy(gameObject);
        } 

        if (GetComponent<ActivityAnimation>())
        {
            GetComponent<ActivityAnimation>().obj.SetActive(false);
        }

        DailyActivityManager.instance.PulseEffectbowl(false);
    }

    public void OnResultAnimationEnd()
    {
        DailyActivityManager.isResultRunning = false;
        Debug.Log("in result animation ");
        if (GetComponent<ActivityAnimation>())
        {
            GetComponent<ActivityAnimation>().obj.SetActive(false);
        }
        transform.root.GetComponent<DailyActivityManager>().UpdateActivityJSON();
        // Only bunny8 ends the activity and is removed; any other object is sent back to its idle
        // state.
        if (name == "bunny8")
        {
            DailyActivityManager.isActivityRunning = false;
            Destroy(gameObject);
        }
        else
        {
            if (GetComponent<Animator>())
            {
                GetComponent<Animator>().SetTrigger("idle");
            }
        }
       

    }
}
