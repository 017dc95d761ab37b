public class EnemyKilledEvent : EventBase<BaseMinionBehaviour>
{
}

public class EnemyEscapedEvent : EventBase<BaseMinionBehaviour>
{
}
