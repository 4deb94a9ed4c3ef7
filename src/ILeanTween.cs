/*
 * Declares the LeanTween tweening surface as an interface. It has cancel, pause, resume and query
 * calls keyed by GameObject, unique id or LTRect, and factory methods that start a tween and
 * return an LTDescr. Callers chain settings onto that LTDescr, as CustomButton and UiControl do
 * with setEase, setOnComplete and setIgnoreTimeScale. Overloads differ mainly by target: a
 * GameObject, an LTRect for the immediate-mode GUI, or a RectTransform for uGUI elements.
 */
using UnityEngine;
using System;

	public interface ILeanTween
	{

		/// <summary>
		/// One removal overload also takes the unique id that the cancel, pause and descr overloads
		/// use to name a single tween.
		/// </summary>
		void removeTween (int i, int uniqueId);
		void removeTween (int i);
		Vector3[] add (Vector3[] a, Vector3 b);
		float closestRot (float from, float to);
		void cancelAll ();
		/// <summary>
		/// callComplete chooses whether cancelled tweens still run their completion callbacks.
		/// </summary>
		void cancelAll (bool callComplete);
		void cancel (GameObject gameObject);
		void cancel (GameObject gameObject, bool callOnComplete);
		void cancel (GameObject gameObject, int uniqueId);
		void cancel (LTRect ltRect, int uniqueId);
		void cancel (int uniqueId);
		void cancel (int uniqueId, bool callOnComplete);
		/// <summary>
		/// descr and description both look up the LTDescr for one unique id. descriptions lists
		/// tweens, optionally only those on one GameObject.
		/// </summary>
		LTDescr descr (int uniqueId);
		LTDescr description (int uniqueId);
		LTDescr[] descriptions (GameObject gameObject = null);
		void pause (int uniqueId);
		void pause (GameObject gameObject);
		void pauseAll ();
		void resumeAll ();
		void resume (int uniqueId);
		void resume (GameObject gameObject);
		/// <summary>
		/// With no GameObject, isTweening asks about any running tween. The other overloads ask
		/// about one id or one LTRect.
		/// </summary>
		bool isTweening (GameObject gameObject = null);
		bool isTweening (int uniqueId);
		bool isTweening (LTRect ltRect);
		void drawBezierPath (Vector3 a, Vector3 b, Vector3 c, Vector3 d, float arrowSize = 0f, Transform arrowTransform = null);
		LTDescr options (LTDescr seed);
		LTDescr options ();
		GameObject tweenEmpty { get; }
		/// <summary>
		/// From here on, factory methods tween toward the given end value over time seconds and
		/// return the LTDescr for chaining. The value overloads differ by also taking an explicit
		/// from.
		/// </summary>
		LTDescr alpha (GameObject gameObject, float to, float time);
		LTDescr alpha (LTRect ltRect, float to, float time);
		LTDescr alphaVertex (GameObject gameObject, float to, float time);
		LTDescr color (GameObject gameObject, Color to, float time);
		/// <summary>
		/// delayedCall runs the callback after delayTime seconds. UiControl.Flash uses it for the
		/// short hold between its two alpha tweens.
		/// </summary>
		LTDescr delayedCall (float delayTime, Action callback);
		LTDescr delayedCall (float delayTime, Action<object> callback);
		LTDescr delayedCall (GameObject gameObject, float delayTime, Action callback);
		LTDescr delayedCall (GameObject gameObject, float delayTime, Action<object> callback);
		LTDescr destroyAfter (LTRect rect, float delayTime);
		/// <summary>
		/// The move overloads accept a single point, a Vector3 path, a bezier path, a spline or a
		/// Transform to follow. moveSpline and moveSplineLocal take raw control points.
		/// </summary>
		LTDescr move (GameObject gameObject, Vector3 to, float time);
		LTDescr move (GameObject gameObject, Vector2 to, float time);
		LTDescr move (GameObject gameObject, Vector3[] to, float time);
		LTDescr move (GameObject gameObject, LTBezierPath to, float time);
		LTDescr move (GameObject gameObject, LTSpline to, float time);
		LTDescr moveSpline (GameObject gameObject, Vector3[] to, float time);
		LTDescr moveSplineLocal (GameObject gameObject, Vector3[] to, float time);
		LTDescr move (LTRect ltRect, Vector2 to, float time);
		LTDescr moveMargin (LTRect ltRect, Vector2 to, float time);
		LTDescr moveX (GameObject gameObject, float to, float time);
		LTDescr moveY (GameObject gameObject, float to, float time);
		LTDescr moveZ (GameObject gameObject, float to, float time);
		/// <summary>
		/// Local variants work in the parent's space. UiControl.MoveDialog uses moveLocalY to slide
		/// dialogs vertically.
		/// </summary>
		LTDescr moveLocal (GameObject gameObject, Vector3 to, float time);
		LTDescr moveLocal (GameObject gameObject, Vector3[] to, float time);
		LTDescr moveLocalX (GameObject gameObject, float to, float time);
		LTDescr moveLocalY (GameObject gameObject, float to, float time);
		LTDescr moveLocalZ (GameObject gameObject, float to, float time);
		LTDescr moveLocal (GameObject gameObject, LTBezierPath to, float time);
		LTDescr moveLocal (GameObject gameObject, LTSpline to, float time);
		LTDescr move (GameObject gameObject, Transform to, float time);
		LTDescr rotate (GameObject gameObject, Vector3 to, float time);
		LTDescr rotate (LTRect ltRect, float to, float time);
		LTDescr rotateLocal (GameObject gameObject, Vector3 to, float time);
		LTDescr rotateX (GameObject gameObject, float to, float time);
		LTDescr rotateY (GameObject gameObject, float to, float time);
		LTDescr rotateZ (GameObject gameObject, float to, float time);
		/// <summary>
		/// rotateAround and rotateAroundLocal take an amount to add around the axis, not a target
		/// angle.
		/// </summary>
		LTDescr rotateAround (GameObject gameObject, Vector3 axis, float add, float time);
		LTDescr rotateAroundLocal (GameObject gameObject, Vector3 axis, float add, float time);
		/// <summary>
		/// CustomButton uses the GameObject scale overload for its press effect, and
		/// UiControl.ScaleDialog uses the RectTransform one for dialog content.
		/// </summary>
		LTDescr scale (GameObject gameObject, Vector3 to, float time);
		LTDescr scale (LTRect ltRect, Vector2 to, float time);
		LTDescr scaleX (GameObject gameObject, float to, float time);
		LTDescr scaleY (GameObject gameObject, float to, float time);
		LTDescr scaleZ (GameObject gameObject, float to, float time);
		LTDescr value (GameObject gameObject, float from, float to, float time);
		LTDescr value (GameObject gameObject, Vector2 from, Vector2 to, float time);
		LTDescr value (GameObject gameObject, Vector3 from, Vector3 to, float time);
		LTDescr value (GameObject gameObject, Color from, Color to, float time);
		/// <summary>
		/// These value overloads report each step through a callback. The ratio form also passes
		/// the tween's progress with the value.
		/// </summary>
		LTDescr value (GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time);
		LTDescr value (GameObject gameObject, Action<float, float> callOnUpdateRatio, float from, float to, float time);
		LTDescr value (GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time);
		LTDescr value (GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time);
		LTDescr value (GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time);
		LTDescr value (GameObject gameObject, Action<float, object> callOnUpdate, float from, float to, float time);
		LTDescr delayedSound (AudioClip audio, Vector3 pos, float volume);
		LTDescr delayedSound (GameObject gameObject, AudioClip audio, Vector3 pos, float volume);
		LTDescr play (RectTransform rectTransform, Sprite[] sprites);
		LTDescr textAlpha (RectTransform rectTransform, float to, float time);
		LTDescr textColor (RectTransform rectTransform, Color to, float time);
		LTDescr move (RectTransform rectTrans, Vector3 to, float time);
		LTDescr moveX (RectTransform rectTrans, float to, float time);
		LTDescr moveY (RectTransform rectTrans, float to, float time);
		LTDescr moveZ (RectTransform rectTrans, float to, float time);
		LTDescr rotate (RectTransform rectTrans, float to, float time);
		LTDescr rotateAround (RectTransform rectTrans, Vector3 axis, float to, float time);
		LTDescr rotateAroundLocal (RectTransform rectTrans, Vector3 axis, float to, float time);
		LTDescr scale (RectTransform rectTrans, Vector3 to, float time);
		/// <summary>
		/// UiControl.Fade calls this alpha overload on an Image's rectTransform to fade the
		/// backdrops and the black screen.
		/// </summary>
		LTDescr alpha (RectTransform rectTrans, float to, float time);
		LTDescr color (RectTransform rectTrans, Color to, float time);
	}
