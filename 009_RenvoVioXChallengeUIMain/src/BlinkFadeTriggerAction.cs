/*
 * Makes an element blink by fading its opacity between 0 and 1 on a one-second timer that starts
 * as soon as the action is constructed. Invoke works as a start or stop switch chosen by
 * StartsFrom. A static weak table maps each element to the action now driving it, so a stop from
 * another instance can halt that one.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public class BlinkFadeTriggerAction : TriggerAction<VisualElement>
    {
        public int StartsFrom { get; set; }

        VisualElement m_visual;
        bool m_bState = true;
        bool m_bRepeat = true;
        bool m_bRunning;
        static readonly ConditionalWeakTable<VisualElement, BlinkFadeTriggerAction> s_active = new ConditionalWeakTable<VisualElement, BlinkFadeTriggerAction>();

        public BlinkFadeTriggerAction()
        {
            m_bRepeat = true;
            StartBlinkTimer();
        }

        private void StartBlinkTimer()
        {
            m_bRunning = true;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // With no element attached, the timer keeps ticking only while m_bState is true,
                // which is its initial value before any Invoke.
                if (m_visual == null) return m_bRunning = m_bState;

                if (m_visual.Opacity > 0)
                {
                    m_visual.FadeTo(0, 500);
                }
                else
                {
                    m_visual.FadeTo(1, 500);
                }
                // Returning m_bRepeat lets a stop end the timer on its next tick, and m_bRunning
                // records this so a later start creates a new timer.
                return m_bRunning = m_bRepeat;
            });
        }

        protected override void Invoke(VisualElement visual)
        {
            m_bState = (StartsFrom == 1) ? true : false;
            if (m_visual == null) m_visual = visual;

            if (m_bState == false)
            {
                // Stopping clears the element and makes the next tick return false, ending the
                // timer until the next start.
                BlinkFadeTriggerAction owner;
                if (visual != null && s_active.TryGetValue(visual, out owner))
                {
                    s_active.Remove(visual);
                    owner.m_bState = false;
                    owner.m_bRepeat = false;
                    owner.m_visual = null;
                }
                m_bRepeat = false;
                m_visual = null;
            }
            else
            {
                if (m_visual != null)
                {
                    // Remove comes before Add because ConditionalWeakTable.Add throws when the key
                    // is already present.
                    s_active.Remove(m_visual);
                    s_active.Add(m_visual, this);
                }
                m_bRepeat = true;
                if (!m_bRunning) StartBlinkTimer();
            }
        }
    }
}
