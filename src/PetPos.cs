/*
 * Works as a class-based enum with eleven fixed instances and byte codes 0 to 10: None, six
 * guardian slots and four shadow slots. The instances and the lookup table are built once in the
 * static constructor, and ValueOf maps a byte code back to its instance.
 */
using System.Collections.Generic;

public sealed class PetPos
{
    public static readonly PetPos None;
    public static readonly PetPos Guardian1;
    public static readonly PetPos Guardian2;
    public static readonly PetPos Guardian3;
    public static readonly PetPos Guardian4;
    public static readonly PetPos Guardian5;
    public static readonly PetPos Guardian6;
    public static readonly PetPos Shadow1;
    public static readonly PetPos Shadow2;
    public static readonly PetPos Shadow3;
    public static readonly PetPos Shadow4;

    private static readonly Dictionary<byte, PetPos>
        _values;

    public readonly string name = string.Empty;
    public readonly byte enm;

    /// <summary>
    /// The private constructor means no instances exist beyond the static fields.
    /// </summary>
    private PetPos(byte enm)
    {
        this.enm = enm;
    }

    static PetPos()
    {
        None = new PetPos(0);
        Guardian1 = new PetPos(1);
        Guardian2 = new PetPos(2);
        Guardian3 = new PetPos(3);
        Guardian4 = new PetPos(4);
        Guardian5 = new PetPos(5);
        Guardian6 = new PetPos(6);
        Shadow1 = new PetPos(7);
        Shadow2 = new PetPos(8);
        Shadow3 = new PetPos(9);
        Shadow4 = new PetPos(10);

        // The table is created after every instance and before InitValues receives it, so ValueOf
        // only sees what that call stores.
        _values = new Dictionary<byte, PetPos>();

        Enums.InitNames<PetPos>("name");
        Enums.InitValues<PetPos, byte>(_values, "enm");
    }

    public static Dictionary<byte, PetPos>.ValueCollection Values
    {
        get { return _values.Values; }
    }

    public static PetPos ValueOf(byte enm)
    {
        PetPos value;
        // TryGetValue leaves value null on a miss, so ValueOf(11) returns null instead of
        // throwing.
        _values.TryGetValue(enm, out value);
        return value;
    }

    public override string ToString()
    {
        return name;
    }
}
