namespace my {
    /// <summary>
    /// A block kind. Each kind's colour is Controller.themeMaterials[(int)type]; None takes the
    /// chapter's colour.
    /// </summary>
    public enum BlockType {
        None,
        Red
    }
}

/// <summary>
/// SoundManager's clips are indexed by this. The three medal sounds stay consecutive.
/// </summary>
public enum SFX {
    clickSFX,
    popUpOpen,
    popUpClose,
    star,
    dust,
    win,
    starnew1,
    starnew2,
    starnew3
}

/// <summary>
/// EffectManager indexes its prefabs by this, so the order follows them.
/// </summary>
public enum EffectType {
    Explode,
    ExplodeFirework,
    StarPopUp
}

public enum RewardType {
    Star,
    Skip
}
