/// <summary>
/// Friend
/// </summary>
public class Friend
{
    /// <summary>
    /// Field order differs from the constructor's parameter order, which takes score first and id
    /// last.
    /// </summary>
    public string id;       // id
    public string name;     // name
    public long score;      // score
    public int rank;        // rank

    /// <summary>
    /// init
    /// </summary>
    /// <param name="score"></param>
    /// <param name="name"></param>
    /// <param name="rank"></param>
    /// <param name="id"></param>
    public Friend(long score, string name, int rank, string id)
    {
        this.score = score;
        this.name = name;
        this.rank = rank;
        this.id = id;
    }
}
