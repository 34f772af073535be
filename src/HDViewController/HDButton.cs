/*
 * Adds a scale bounce to an NGUI UIButton. Pressing shrinks it to 0.93, a click grows it to 1.05
 * and settles it back to 1.0, and release or drag-out snaps it to 1.0. The event handlers only set
 * eState, eFadeState and m_fAnimationTime. The ButtonProcess coroutine reads them each frame and
 * writes localScale while ButtonProcessFlag is true. Count guards coroutine starts so that,
 * through these handlers, one ButtonProcess runs at a time. Timing uses unscaled time, so the
 * animation plays even with Time.timeScale at 0.
 */
using UnityEngine;
using System.Collections;

namespace HDViewController
{
    [ExecuteInEditMode]
    public class HDButton : UIButton
    {

        enum eButtonState
        {
            None,
            Press,
            DragOut,
            DragOver,
            Click,

            Max
        }

        enum eFade
        {
            None,
            FadeIn,
            FadeOut

        }

        eButtonState eState = eButtonState.None;
        eFade eFadeState = eFade.None;

        bool ButtonProcessFlag = false;

        Transform buttonTransform = null;

        float m_fAnimationTime = 0;
        float m_fBackupButtonSize = 0;
        int Count = 0;

        /// <summary>
        /// Makes sure a widget and a BoxCollider exist, adding a UISprite when no widget is found.
        /// It also lets the collider follow the widget's size before the base class initializes.
        /// </summary>
        protected override void OnInit()
        {
            buttonTransform = gameObject.transform;

            if (GetComponent<UIWidget>() == null)
            {
                gameObject.AddComponent<UISprite>();

            }

            if (GetComponent<BoxCollider>() == null)
            {
                gameObject.AddComponent<BoxCollider>();
            }

            GetComponent<UIWidget>().autoResizeBoxCollider = true;

            base.OnInit();
        }
        IEnumerator ButtonProcess()
        {
            float fSizePercent = 0;
            float fSize = 1.0f;

            while (ButtonProcessFlag == true)
            {
                m_fAnimationTime += Time.unscaledDeltaTime;

                switch (eState)
                {
                    case eButtonState.Press:
                        // Example: 0.025 s into the press gives percent 0.5 and scale 0.965; from
                        // 0.05 s on it holds at 0.93.
                        fSizePercent = m_fAnimationTime / 0.05f;

                        fSizePercent = fSizePercent >= 1.0f ? 1.0f : fSizePercent;

                        fSize = 1.0f - 0.07f * fSizePercent;

                        buttonTransform.localScale = new Vector3(fSize, fSize, 0.0f);

                        if (m_fAnimationTime >= 0.05f)
                        {
                            fSize = 1.0f - 0.07f;
                            buttonTransform.localScale = new Vector3(fSize, fSize, 0.0f);

                        }
                        break;
                    case eButtonState.DragOut:

                        break;
                    case eButtonState.DragOver:

                        break;
                    case eButtonState.Click:
                        switch (eFadeState)
                        {
                            case eFade.FadeIn:
                                // The grow starts from the scale saved at click time; from 0.93
                                // the gap is 0.12, so at 0.04 s the scale is 0.99.
                                float fGab = 1.05f - m_fBackupButtonSize;

                                fSizePercent = m_fAnimationTime / 0.08f;

                                fSizePercent = fSizePercent >= 1.0f ? 1.0f : fSizePercent;

                                fSize = m_fBackupButtonSize + fGab * fSizePercent;

                                buttonTransform.localScale = new Vector3(fSize, fSize, 0.0f);

                                if (m_fAnimationTime >= 0.08f)
                                {
                                    fSize = 1.05f;
                                    buttonTransform.localScale = new Vector3(fSize, fSize, 0.0f);

                                    // Restarting the clock hands over to the 0.05 s shrink from
                                    // 1.05 to 1.0.
                                    eFadeState = eFade.FadeOut;

                                    m_fAnimationTime = 0.0f;
                                }

                                break;
                            case eFade.FadeOut:
                                fSizePercent = m_fAnimationTime / 0.05f;

                                fSizePercent = fSizePercent >= 1.0f ? 1.0f : fSizePercent;

                                fSize = 1.05f - 0.05f * fSizePercent;

                                buttonTransform.localScale = new Vector3(fSize, fSize, 0.0f);

                                if (m_fAnimationTime >= 0.05f)
                                {
                                    fSize = 1.0f;
                                    buttonTransform.localScale = new Vector3(fSize, fSize, 0.0f);

                                    eFadeState = eFade.None;

                                    m_fAnimationTime = 0.0f;
                                    // Clearing the flag ends the loop at its next check, which
                                    // then runs the reset below.
                                    ButtonProcessFlag = false;
                                    eState = eButtonState.None;
                                }
                                break;
                        }
                        break;
                }

                yield return null;
            }
            // Lowering Count lets the next press or click start a fresh coroutine; the reset
            // leaves the button idle at scale 1.
            Count--;

            fSize = 1.0f;
            buttonTransform.localScale = new Vector3(fSize, fSize, 0.0f);
            eFadeState = eFade.None;

            m_fAnimationTime = 0.0f;
            ButtonProcessFlag = false;
            eState = eButtonState.None;
        }

        protected override void OnPress(bool isPressed)
        {
            if (buttonTransform == null)
                buttonTransform = gameObject.transform;

            base.OnPress(isPressed);

            // The base handler runs even when disabled; only the animation is skipped.
            if (!this.enabled)
                return;

            // A press only starts from None, so pressing during a running click animation does not
            // restart it.
            if (isPressed == true && eState == eButtonState.None)
            {

                m_fAnimationTime = 0.0f;

                ButtonProcessFlag = true;
                if (Count == 0)
                {
                    StartCoroutine(ButtonProcess());
                    Count++;
                }
                eState = eButtonState.Press;
            }
            else if (isPressed == false)
            {
                // Release snaps to full size and clears the flag; the coroutine exits on its next
                // frame.
                float fSize = 1.0f;
                buttonTransform.localScale = new Vector3(fSize, fSize, 0.0f);
                eFadeState = eFade.None;

                m_fAnimationTime = 0.0f;
                ButtonProcessFlag = false;
                eState = eButtonState.None;

            }
        }


        protected override void OnClick()
        {
            base.OnClick();

            if (!this.enabled)
                return;

            eState = eButtonState.Click;
            eFadeState = eFade.FadeIn;

            m_fAnimationTime = 0.0f;

            m_fBackupButtonSize = buttonTransform.localScale.x;



            // The previous coroutine may not have exited yet (Count still 1). In that case,
            // setting the flag back to true keeps that same loop running into the click animation
            // instead of starting a second one.
            if (ButtonProcessFlag == false && Count == 0)
            {


                ButtonProcessFlag = true;
                StartCoroutine(ButtonProcess());
                Count++;
            }
            else
            {

                ButtonProcessFlag = true;
            }
        }

        protected override void OnDragOut()
        {
            base.OnDragOut();

            if (!this.enabled)
                return;

            // ButtonProcess does nothing in DragOut, so the button sits at scale 1 while the
            // pointer is outside.
            eState = eButtonState.DragOut;

            m_fAnimationTime = 0.0f;
            buttonTransform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
        }

        protected override void OnDragOver()
        {
            base.OnDragOver();

            if (!this.enabled)
                return;

            // Returning over the button restarts the press shrink from zero time.
            if (eState == eButtonState.DragOut)
            {
                m_fAnimationTime = 0.0f;
                eState = eButtonState.Press;

            }

        }
    }
}
