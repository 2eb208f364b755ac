/// <summary>
/// Cursor modes from normal to the magic tool variants; members carry no explicit values.
/// </summary>
public enum CursorType
{
    normal,
    work,
    cleaning,
    unbox,
    workaccept,
    avatar,
    yardwork,
    employee,
    repair,
    move,
    door,
    rotate,
    sell,
    inventory,
    magichammer,
    magicwrench,
    magicscrew,
}
