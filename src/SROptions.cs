/*
 * Exposes debug settings as properties of one shared instance, Current. The properties carry
 * nested attributes for a number range, a step size, a sort priority or a display name, plus the
 * Category attribute from System.ComponentModel. The properties store no values of their own: each
 * getter and setter goes straight to the live hero, input and day-night objects reached through
 * Logic's singleton. PropertyChanged fires only when OnPropertyChanged is called, which the
 * setters here do not do.
 */
using System;
using UnityEngine;
using System.ComponentModel;

public delegate void SROptionsPropertyChanged(SROptions sender, string propertyName);

public class SROptions
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }

    public event SROptionsPropertyChanged PropertyChanged;

    public void OnPropertyChanged(string propertyName)
    {
        // With no subscribers this does nothing.
        if (PropertyChanged != null)
            PropertyChanged(this, propertyName);
    }

    static readonly SROptions _current = new SROptions();

    public static SROptions Current {
        get { return _current; }
    }

    [SROptions.NumberRange(0f, 1f), SROptions.Increment(0.001)]
    [System.ComponentModel.CategoryAttribute("Debug")]
    public float DayNightRatio
    {
        get
        {
            return Logic.GetInstance().dayNightCycle.ratio;
            
        }

        set {
            // The value is passed to OnSliderChanged rather than written to ratio directly.
            Logic.GetInstance().dayNightCycle.OnSliderChanged(value);
        }
    }

    [System.ComponentModel.CategoryAttribute("Debug")]
    public bool GodMode
    {
        get
        {
            return Logic.GetInstance().hero.godMode;

        }

        set
        {
            // The assigned value is ignored: every assignment toggles god mode, so setting the
            // current value flips it.
            Logic.GetInstance().ToggleGodMode();
        }
    }
    [SROptions.Increment(1),SROptions.NumberRange(0f, 50f), System.ComponentModel.CategoryAttribute("Debug")]
    public float JumpForce
    {
        get
        {
            return Logic.GetInstance().hero.jumpForce;
        }
        set
        {
            Logic.GetInstance().hero.jumpForce = value;
        }
    }

    /// <summary>
    /// A range of 0 to 1 with step 1 allows input indices 0 and 1, applied through
    /// SetActiveInputForIndex.
    /// </summary>
    [SROptions.Increment(1), SROptions.NumberRange(0f, 1f), System.ComponentModel.CategoryAttribute("Debug")]
    public int InputMode
    {
        get
        {
            return Logic.GetInstance().activeInputIndex;
        }
        set
        {
            Logic.GetInstance().SetActiveInputForIndex(value);
        }
    }
    [SROptions.Increment(1), SROptions.NumberRange(0f, 50f), System.ComponentModel.CategoryAttribute("Debug")]
    public float InputThreshold
    {
        get
        {
            // Reads and writes the threshold of whichever input is active at that moment, so it
            // follows InputMode.
            return Logic.GetInstance().ActiveInput().threshold;
        }
        set
        {
            Logic.GetInstance().ActiveInput().threshold = value;
        }
    }


    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    public void ClearTutorial()
    {
        // Removes only the SHOWED_TUTORIAL key and leaves other saved preferences in place.
        PlayerPrefs.DeleteKey(GameConstants.SHOWED_TUTORIAL);
    }

}
