/*
 * Flashes a selection rectangle on screen for 0.2 seconds. Show stores the rectangle in shared
 * static state and starts a coroutine on the registered instance to raise the visibility flag.
 * While the flag is up, OnPostRender draws a green outline and a faint green fill in pixel
 * coordinates. OnPostRender is a camera callback, so the component draws only when it sits on a
 * camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArmySelectionDraw : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance; Show's coroutine overwrites it before raising showFlag.
    /// </summary>
    static Rect frameRect = new Rect(100f, 100f, 100f, 100f);

    static Material frameMat = null;
    static bool showFlag = false;

    /// <summary>
    /// Set by the most recent Awake; Show cannot start its coroutine without it.
    /// </summary>
    private static ArmySelectionDraw instance = null;

    private void Awake()
    {
        instance = this;
    }

    void EnsureMat()
    {
        if (!frameMat)
        {
            // The material is built once from inline shader source, and the hide flags keep it out
            // of the hierarchy and out of saved assets.
            frameMat = new Material("Shader \"Lines/Colored Blended\" {SubShader { Tags {\"Queue\"=\"Overlay\"}  Pass {     Blend SrcAlpha OneMinusSrcAlpha     ZWrite Off Cull Off Fog { Mode Off }     BindChannels {      Bind \"vertex\", vertex Bind \"color\", color }} } }");
            frameMat.hideFlags = HideFlags.HideAndDontSave;
            frameMat.shader.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    void OnPostRender()
    {
        if (!showFlag)
        {
            return;
        }
        EnsureMat();
        GL.PushMatrix();
        frameMat.SetPass(0);
        // The rectangle is read in screen pixels, with the origin at the bottom left.
        GL.LoadPixelMatrix();


        // Each pair of vertices is one segment, so the eight vertices give the four edges.
        GL.Begin(GL.LINES);
        GL.Color(Color.green);
        //四条边
        GL.Vertex3(frameRect.xMin, frameRect.yMin, 0);
        GL.Vertex3(frameRect.xMin, frameRect.yMax, 0);

        GL.Vertex3(frameRect.xMin, frameRect.yMax, 0);
        GL.Vertex3(frameRect.xMax, frameRect.yMax, 0);

        GL.Vertex3(frameRect.xMax, frameRect.yMax, 0);
        GL.Vertex3(frameRect.xMax, frameRect.yMin, 0);

        GL.Vertex3(frameRect.xMax, frameRect.yMin, 0);
        GL.Vertex3(frameRect.xMin, frameRect.yMin, 0);
        GL.End();


        GL.Begin(GL.QUADS);
        GL.Color(new Color(0f, 1f, 0f, 0.1f));
        GL.Vertex3(frameRect.xMin, frameRect.yMin, 0);
        GL.Vertex3(frameRect.xMax, frameRect.yMin, 0);
        GL.Vertex3(frameRect.xMax, frameRect.yMax, 0);
        GL.Vertex3(frameRect.xMin, frameRect.yMax, 0);
        GL.End();

        GL.PopMatrix();
    }



    void OnDestroy()
    {
        if (frameMat != null)
        {
            Destroy(frameMat);
        }
        frameMat = null;
    }

    IEnumerator DealShow(Rect rc)
    {
        frameRect = rc;
        showFlag = true;
        // Each Show starts its own timer, so an earlier call's timer can clear the flag before a
        // later call's 0.2 s is up.
        yield return new WaitForSeconds(0.2f);
        showFlag = false;
    }

    public static void Show(Rect rc)
    {
        if (instance == null)
        {
            UtilLog.LogError("no army selection frame script");
            return;
        }
        instance.StartCoroutine(instance.DealShow(rc));
    }

    public static void Hide()
    {
        // Only lowers the flag; a running timer still ends later without effect.
        showFlag = false;
    }
}
