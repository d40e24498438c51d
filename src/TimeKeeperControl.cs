/*
 * Detects a device clock set back behind the last saved system time and reports it.
 * checkTimeInfractions passes at once outside the player's own den. Otherwise it compares the
 * saved time with the current UTC seconds. On a large gap it records an infraction in the saved
 * data and calls failCallBack with the gap; if not, it calls passCallBack.
 */
using UnityEngine;


/// <summary>
/// Receives the number of seconds by which the saved time is ahead of the current clock.
/// </summary>
public delegate void delegateTimeKeeperCheck(double timeDifferenceDiscovered);

public class TimeKeeperControl {
  public const double infractionAmountThreshold = 6 * 60 * 60d; /* 6 hours in seconds */
  public const int infractionCountThreshold = 3;
  
  public static void checkTimeInfractions(System.Action passCallBack, delegateTimeKeeperCheck failCallBack) {
    if(!UserControl.IsMyDen) {
      passCallBack();
    } else {
  	  double diff = (GlobalDataControl.instance.dataManager as GlobalDataManager).voItems.lastSystemTime;

      //check environment
      if (ConfControl.Environment != "prod")
      {
          // Outside prod, the debug flag pushes the saved time 25000 seconds forward to force the
          // failure path.
          if (MonoSingletonNoCreate<DebugManager>.instance.fakeTimeCheat)
          {
              diff = diff + 25000;
          }
      }

      // Only a gap over 300 seconds fails: a saved 10000 against now 9600 gives 400 and fails,
      // while against now 9800 it gives 200 and passes.
      if(EpochUtils.getNowUTCSeconds() < diff && (( (diff - EpochUtils.getNowUTCSeconds())  > 300)))
      {
        double difference = diff - EpochUtils.getNowUTCSeconds();
        (GlobalDataControl.instance.dataManager as GlobalDataManager).voItems.timeInfractionCount++;
        (GlobalDataControl.instance.dataManager as GlobalDataManager).voItems.timeInfractionAmount += difference;
        Debug.Log("CHEATER CHEATER CHEATER CHEATER difference:" + difference);
        Debug.Log("CHEATER CHEATER CHEATER CHEATER amount:" + (GlobalDataControl.instance.dataManager as GlobalDataManager).voItems.timeInfractionAmount);
        Debug.Log("CHEATER CHEATER CHEATER CHEATER count :" + (GlobalDataControl.instance.dataManager as GlobalDataManager).voItems.timeInfractionCount);
        failCallBack(difference);
      } else {
        passCallBack();
      }
    }
  }
}
