using System;

public delegate void AnimationCompleted(object sender, EventArgs e);
