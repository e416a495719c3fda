/*
 * Plays camera effects on one camera: shakes and field-of-view zooms, each run as a coroutine that
 * starts itself again after every short wait until its time window ends. The camera is read from
 * DungeonGlobal.MainCamera when the component is created, or from Camera.main in Start when the
 * test flag is set. Overlapping calls start separate coroutines that act on the same camera at the
 * same time.
 */
using UnityEngine;
using System.Collections;

//연출
public class BossDirct : MonoBehaviour
{
    Camera DirctCamera = DungeonGlobal.MainCamera;
    public bool hasCutScene = false;

    // Use this for initialization
    void Start()
    {
        if (Singleton<dirctGlobal>.Instance.b_test)
        {
            DirctCamera = Camera.main.camera;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ZoomInShake()
    {
        StartCoroutine(ShakeCamera(Time.time));
        ZoomSetting(20f, 0.3f);

    }

    void ZoomIn(float fieldOfView)
    {
        ZoomSetting(fieldOfView, 0.3f);
    }

    void Shake()
    {
        StartCoroutine(ShakeCamera(Time.time));
    }

    IEnumerator ShakeCamera(float S_Time)
    {
        // Random.Range with int arguments excludes the maximum, so each axis moves by a whole
        // number from -5 to 5.
        int PosX = Random.Range(-5, 6);
        int PosY = Random.Range(-5, 6);
        int PosZ = Random.Range(-5, 6);

        DirctCamera.transform.position += new Vector3(PosX, PosY, PosZ);
        yield return new WaitForSeconds(0.01f);
        // Subtracting the same vector undoes the offset, so the camera ends where it started as
        // long as nothing else moved it during the wait.
        DirctCamera.transform.position -= new Vector3(PosX, PosY, PosZ);

        // Each restart passes the first start time along, so shaking lasts about one second
        // however many rounds run.
        if (Time.time - S_Time <= 1f)
        {
            StartCoroutine(ShakeCamera(S_Time));
        }
    }

    void ZoomOut()
    {
        StartCoroutine(ZoomOutSetting(Time.time));
    }
    void ZoomFarOut(float fieldOfView)
    {
        ZoomSetting(fieldOfView, 0.3f);
    }

//기존 ZoomSetting
    IEnumerator ZoomOutSetting(float S_Time)
    {
        // The blend factor is elapsed seconds, so it reaches 1 and lands on 30 when the one-second
        // window ends.
        DirctCamera.fieldOfView = Mathf.Lerp(DirctCamera.fieldOfView, 30, Time.time - S_Time);            // <- 여기서 end 지정

        yield return new WaitForSeconds(0.01f);
        if (Time.time - S_Time < 1f)
		{
            StartCoroutine(ZoomOutSetting(S_Time));
		}
        else
        {
            // The final value is scaled by SetCameraView.m_fieldOfView and is written to
            // Camera.main, not DirctCamera.
            Camera.main.camera.fieldOfView = 30 * SetCameraView.m_fieldOfView;
        }
    }

    //확대, 축소 부분
    void ZoomSetting(float in_zoom_FOV, float in_remainTime, DF_callback in_func = null)
    {
        // The wait between steps scales with Time.timeScale; at scale 1 it is 0.01 seconds.
        float updateTime = 0.01f * Time.timeScale;
        StartCoroutine(Zoom(Time.time, in_zoom_FOV, in_remainTime, in_func, updateTime));
    }
    IEnumerator Zoom(float S_Time, float in_zoom_FOV, float in_remainTime, DF_callback in_callback, float updateTime)
    {
        // Each step blends from the current FOV by elapsed time, so progress speeds up; with a 0.3
        // s window, t is about 0.15 halfway through, and the snap after the window sets the exact
        // scaled target.
        DirctCamera.fieldOfView = Mathf.Lerp(DirctCamera.fieldOfView, in_zoom_FOV, Time.time - S_Time);            // <- 여기서 end 지정

        yield return new WaitForSeconds( updateTime );
        if (Time.time - S_Time < in_remainTime)
        {
            StartCoroutine(Zoom(S_Time, in_zoom_FOV, in_remainTime, in_callback, updateTime));
        }
        else
        {
            DirctCamera.fieldOfView = in_zoom_FOV * SetCameraView.m_fieldOfView;

            if (in_callback != null)
            {
                in_callback();
            }
        }
    }

    void Rolling()
    {
        dirctGlobal.b_roll = true;
    }
}
