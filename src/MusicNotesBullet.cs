/// <summary>
/// Note-shaped bullet of the boss attacks; it moves and hits as NormalBullet does.
/// </summary>
public class MusicNotesBullet : NormalBullet
{
}
