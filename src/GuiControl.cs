/*
 * Declares a toggle state, an interface for controls that test a click point and report
 * visibility, and enums for show states and show directions.
 */
using System;
using UnityEngine;

    public enum ToggleState
    {
	    NORMAL, ACTIVE
    }
    
    public interface ClickableControl
    {
        Boolean checkClicked(float xx, float yy);
        Boolean isHidden();
        Boolean isShown();
    }

    public enum ShowState
    {
	    SHOWING, SHOWN, HIDDING, HIDDEN, HIDDING_TEMPORALY, HIDDEN_TEMPORALY
    }
    
    public enum ShowDirection
    {
	    UP, DOWN, LEFT, RIGHT, STAY
    }
