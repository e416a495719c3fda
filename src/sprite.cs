/*
 * Plays a fixed four-cell flipbook on the object's renderer material by moving the _MainTex
 * texture offset, then hides the object. Start caches the material and its current offset and
 * starts a coroutine. Every half second the coroutine steps through cells 1, 2, 3, 4 and back to
 * 1, then deactivates the object, so one run lasts 3 seconds.
 */
using UnityEngine;
using System.Collections;

//------------------------------------------------------------------------------
// sprite 클래스 : 백 스프라이트
//------------------------------------------------------------------------------
public class sprite : MonoBehaviour {

    private Material _material;
    public float     _framePerSec;

    private float    _updateTime;
    private float    _accumTimeAterUpdate;
    private int      _currentFrame;
    private Vector2  _texOffset;
    
	/// <summary>
	/// Start runs once per component, so enabling the object again does not replay the sequence.
	/// </summary>
	void Start () {
        _material      = gameObject.renderer.material;
        _texOffset     = _material.GetTextureOffset("_MainTex");

        // This is float division, so a zero _framePerSec gives infinity instead of throwing.
        _updateTime    = 1.0f / _framePerSec;

        StartCoroutine(DelayTime());
    }
    IEnumerator DelayTime()
    {
        yield return new WaitForSeconds(0.5f);
        OffSetSetting(1);

        yield return new WaitForSeconds(0.5f);
        OffSetSetting(2);

        yield return new WaitForSeconds(0.5f);
        OffSetSetting(3);

        yield return new WaitForSeconds(0.5f);
        OffSetSetting(4);

        yield return new WaitForSeconds(0.5f);
        OffSetSetting(1);

        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The cases set offsets (0, 0.5), (0.5, 0.5), (0.5, 0) and (0, 0), so the sequence runs
    /// clockwise around a 2-by-2 grid of half-unit cells.
    /// </summary>
    private void OffSetSetting(int num)
    {
        switch (num)
        {
            
            #region 1번칸
            case 1: 
                _texOffset.x = 0f;
                _texOffset.y = 0.5f;
                break;
            #endregion

            #region 2번칸
            case 2: 
                _texOffset.x = 0.5f;
                _texOffset.y = 0.5f;
                break;
            #endregion

            #region 3번칸
            case 3: 
                _texOffset.x = 0.5f;
                _texOffset.y = 0f;
                break;
            #endregion

            #region 4번칸
            // Cell 4 is the bottom-left cell of the sheet.
            case 4: 
                _texOffset.x = 0f;
                _texOffset.y = 0f;
                break;
            #endregion
        }
        // Any other number leaves _texOffset unchanged but still applies it again.
        _material.SetTextureOffset("_MainTex", _texOffset);
    
    }
}
