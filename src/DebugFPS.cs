/*
 * Measures frames per second for debug display. update runs once per frame, adds up elapsed time
 * and frames, and recomputes nFPS once a second. calculateAverage then pushes that value into a
 * 180-slot history to get the current, average, minimum and maximum figures. initialize must run
 * before update, because it allocates the history array.
 */
using UnityEngine;

public class DebugFPS {
  private static float fAccumulator;
  private static int nFrames;
  private static float fUpdateInterval;
  private static int nFPS;
  private static float fTimeOld;
  private static float fTimeNow;

  private const int N_FPS_VALUES = 180;
  private static int nFPSValuesindex;
  private static int[] nFPSValues;
  private static int nFPSGraphicsMin;
  private static int nFPSGraphicsMax;
  private static int nFPSGraphicsNow;
  private static int nFPSGraphicsAverage;
  private static bool bSamplesTaken;

  public DebugFPS(){
  }

  private static void calculateAverage(){
    nFPSGraphicsNow = nFPS;

    // The history fills slots 0 to 179. The call that finds it full stores nothing, rewinds the
    // index and marks samples as taken, so later calls overwrite the oldest slots first.
    if(nFPSValuesindex < N_FPS_VALUES){
      nFPSValues[nFPSValuesindex] = nFPSGraphicsNow;
      ++nFPSValuesindex;
    }else{
      nFPSValuesindex = 0;
      bSamplesTaken = true;
    }

    int i;
    int nSum = 0;
    for(i = 0; i < N_FPS_VALUES; ++i){
      nSum += nFPSValues[i];
    }
    // All 180 slots are summed, including ones still zero before the first wrap. For example, 90
    // samples of 60 give an average of 30.
    nFPSGraphicsAverage = (int)(nSum / (N_FPS_VALUES * 1.0));

    if(nFPSGraphicsNow > nFPSGraphicsMax){
      nFPSGraphicsMax = nFPSGraphicsNow;
    }

    // Until the history has wrapped once, the minimum stays at int.MaxValue, and getFPSInfoFull
    // prints 0 for it in that phase.
    if(!bSamplesTaken){
      nFPSGraphicsMin = int.MaxValue;
    }else if(nFPSGraphicsNow < nFPSGraphicsMin){
      nFPSGraphicsMin = nFPSGraphicsNow;
    }
  }

  public static void initialize(){
    nFPSValues = new int[N_FPS_VALUES];
    fAccumulator = 0.0f;
    nFrames = 0;
    fUpdateInterval = 1.0f;
    nFPS = 0;
  }

  public static void reset(){
    // Returns early if initialize has not allocated the history yet.
    if(nFPSValues == null){
      return;
    }
    int i;
    for(i = 0; i < N_FPS_VALUES; ++i){
      nFPSValues[i] = 0;
    }
    fAccumulator = 0.0f;
    nFrames = 0;
    fUpdateInterval = 1.0f;
    nFPS = 0;
    nFPSValuesindex = 0;
    nFPSGraphicsMin = int.MaxValue;
    nFPSGraphicsMax = 0;
    nFPSGraphicsNow = 0;
    nFPSGraphicsAverage = 0;
    bSamplesTaken = false;
    fTimeOld = 0.0f;
    fTimeNow = 0.0f;
  }

  public static void update(){
    fTimeOld = fTimeNow;
    fTimeNow = Time.time;
    // After reset fTimeNow is 0, so the first delta is the whole of Time.time.
    float fDeltaTime = fTimeNow - fTimeOld;

    fAccumulator += fDeltaTime;
    ++nFrames;

    // Example: 60 frames over 1.02s give nFPS = (int)(60 / 1.02) = 58, and subtracting the
    // interval carries 0.02s into the next second.
    if(fAccumulator >= fUpdateInterval){
      nFPS = (int)(nFrames / fAccumulator);
      fAccumulator -= fUpdateInterval;
      nFrames = 0;
    }
    calculateAverage();
  }

  public static int getFPS(){
    return nFPS;
  }

  public static string getFPSInfoFull(){
    return "FPS now: " + nFPSGraphicsNow +
           ", min: " + (bSamplesTaken ? nFPSGraphicsMin : 0) +
           ", max: " + nFPSGraphicsMax +
           ", avg: " + nFPSGraphicsAverage;
  }

  public static string getFPSInfoShort1(){
    return "FPS now: " + nFPSGraphicsNow + ", avg: " + nFPSGraphicsAverage;
  }

  public static string getFPSInfoShort2(){
    return "" + nFPSGraphicsNow + " " + nFPSGraphicsAverage;
  }
}
