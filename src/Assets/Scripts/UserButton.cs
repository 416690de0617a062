/*
 * Defines buttons as a label plus an action. A set button holds child buttons and no action, and
 * neither constructor sets Parent.
 */
using System;

public abstract class UserButton
{
    public string Name;
    public UserButton Parent;
    public Action Action;
}

public class UserActionButton : UserButton
{
    public UserActionButton(string name, Action onClick)
    {
        Name = name;
        Action = onClick;
    }
}

public class UserActionSetButton : UserButton
{
    public UserButton[] buttons;
    public UserActionSetButton(string name, UserButton[] buttons)
    {
        this.Name = name;
        this.buttons = buttons;
        this.Action = null;
    }
}
