// States a character can animate: Run is held, the others play once.
public enum CharacterAnimation { Idle, Run, Jump, Shoot, BackFlip, BackKick, Slide }
