using System;

namespace SeldaNor.Helpers
{
    public class Utilities
 {
     public Utilities()
     {
     }

     /// <summary>
     /// Formats a duration as "m:ss", or "h:m:ss" when over an hour. Example: 3725000 gives
     /// "1:2:05", since minutes are not zero padded.
     /// </summary>
     public string MilliSecondsToTimer(long milliseconds)
     {
      string finalTimerString = "";
      string secondsString = "";

      // Convert total duration into time
      int hours = (int)(milliseconds / (1000 * 60 * 60));
      // Minutes within the current hour: 3725000 % 3600000 is 125000, divided by 60000 gives 2.
      int minutes = (int)(milliseconds % (1000 * 60 * 60)) / (1000 * 60);
      int seconds = (int)((milliseconds % (1000 * 60 * 60)) % (1000 * 60) / 1000);
      // Add hours if there
      if (hours > 0)
      {
       finalTimerString = hours + ":";
      }
      // Prepending 0 to seconds if it is one digit
      if (seconds < 10)
      {
       secondsString = "0" + seconds;
      }
      else
      {
       secondsString = "" + seconds;}

      finalTimerString = finalTimerString + minutes + ":" + secondsString;

      // return timer string
      return finalTimerString;
     }
    }
}
