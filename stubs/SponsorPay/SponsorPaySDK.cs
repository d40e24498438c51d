// Stand-in of the SponsorPay (Fyber) ads SDK: records that the tutorial-finished event was reported.
using UnityEngine;

public class SponsorPaySDK : MonoBehaviour
{
	public int tutorialFinishedReports;

	public void TutorialFinished()
	{
		tutorialFinishedReports++;
	}
}
