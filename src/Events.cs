/// <summary>
/// Event classes told apart by type: a minion payload for kills and escapes, an int for game and
/// level outcomes, and a string for scene loads.
/// </summary>
public class EnemyKilledEvent : EventBase<BaseMinionBehaviour>
{
}

public class EnemyEscapedEvent : EventBase<BaseMinionBehaviour>
{
}

public class GameStartedEvent : EventBase<int>
{
}

public class LevelFinishedEvent : EventBase<int>
{
}

public class GameWonEvent : EventBase<int>
{
}

public class GameLostEvent : EventBase<int>
{
}

public class SceneLoadEvent : EventBase<string>
{
}
