/*
 * Asks for a native store rating only when EasyMobile allows one.
 */
using EasyMobile;
using UnityEngine;

public class EMRaitingRequest : MonoBehaviour
{
    public void RequestRating()
    {
        if(MobileNativeRatingRequest.CanRequestRating())
            MobileNativeRatingRequest.RequestRating();
    }
}
