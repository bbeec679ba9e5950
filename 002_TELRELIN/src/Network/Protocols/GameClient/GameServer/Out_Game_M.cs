/*
 * Defines messages exchanged between the game client and its servers, each a ProtocolBase subclass
 * that stamps its own ProtocolID in the constructor. Each class has a binary path and a text path.
 * In the binary path, DefaultPack optionally writes the ID, then PackMembers writes the base
 * members and this class's fields, and DefaultUnpack reads them back in the same sequence and
 * records how far it got. In the text path, DefaultToString emits comma-terminated fields and
 * DefaultParse consumes them in the same sequence. Field order is the format, so a field added to
 * one method must go at the same position in its counterpart.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer 
{

/// <summary>
/// Carries an int array, arrays of item and hero records, and two nested messages (resources and
/// Points), under the ID M2C_GetDailyActivityAward.
/// </summary>
public class M2C_GetDailyActivityAward : ProtocolBase
{
    
    /// <summary>
    /// Starts as an empty array rather than null, so DefaultToString on a fresh instance hands
    /// ArrayToString a real array.
    /// </summary>
    public int[] DailyActivity = new int[0] ;
    
    public DB_ITEM_DATA[] Items = new DB_ITEM_DATA[0] ;
    
    public DB_HERO_DATA[] Heros = new DB_HERO_DATA[0] ;
    
    /// <summary>
    /// Nested messages start as empty instances; UnpackMembers and DefaultParse replace them with
    /// new objects rather than filling these ones.
    /// </summary>
    public M2C_Resources resources = new M2C_Resources();
    
    public M2C_UpdatePoint Points = new M2C_UpdatePoint();
    
    public M2C_GetDailyActivityAward()
    {
        ID = ProtocolID.M2C_GetDailyActivityAward;
    }

    /// <summary>
    /// Builds a new instance and hands the whole buffer to the inherited Unpack; the caller gets
    /// the instance back whatever was read.
    /// </summary>
    public static M2C_GetDailyActivityAward Load(byte[] UnpackData)
    {
        M2C_GetDailyActivityAward value = new M2C_GetDailyActivityAward();
        value.Unpack(UnpackData);
        return value;
    }

    /// <summary>
    /// Text counterpart of the byte overload: fills a new instance from the comma-separated form
    /// that DefaultToString produces.
    /// </summary>
    public static M2C_GetDailyActivityAward Load(string p)
    {
        M2C_GetDailyActivityAward value = new M2C_GetDailyActivityAward();
        value.Parse(p);
        return value;
    }

    /// <summary>
    /// When packID is true, the ID goes first as an unsigned 32-bit value ahead of every member.
    /// The reader must then unpack with unpackID true, or those bytes would be taken as member
    /// data.
    /// </summary>
    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        PackMembers(ref _BP);
        // A new packer is made on each call, so packing twice replaces Data instead of appending
        // to it.
        Data = _BP.GetBuffer();
    }

    /// <summary>
    /// Writes the base members first, then DailyActivity, Items, Heros, resources and Points;
    /// UnpackMembers must read in exactly this sequence.
    /// </summary>
    public override void PackMembers(ref BinaryPacker packer)
    {
        base.PackMembers(ref packer);
            packer.PackArray(DailyActivity);
            packer.PackArray(Items);
            packer.PackArray(Heros);
            // Nested messages go through PackProtocolBase and come back through GetProtocolBase
            // with the matching type argument.
            packer.PackProtocolBase(resources);
            packer.PackProtocolBase(Points);
    }

    /// <summary>
    /// Mirror of DefaultPack: the ID is read only when unpackID is true, then the members are read
    /// from the same reader.
    /// </summary>
    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        // The reader is passed by ref, so the position UnpackMembers reaches is visible here
        // afterwards.
        UnpackMembers(
            ref _BP);
        // UnpackedIndex keeps the reader position after the last field, which marks where any data
        // following this message in the buffer begins.
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
        DailyActivity = Unpacker.GetArray_int32();
        // The generic argument fixes the element type, and it must match what was packed into the
        // array at this position.
        Items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
        Heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        resources = Unpacker.GetProtocolBase<M2C_Resources>();
        Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>();
    }

    /// <summary>
    /// Base text is wrapped as "{base}," only when it is non-empty. Each field follows with a
    /// trailing comma, and nested messages are wrapped in braces, so the text starts directly with
    /// the first field when the base has nothing to print.
    /// </summary>
    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
            _Out_ += ArrayToString(DailyActivity) + ",";
            _Out_ += ArrayToString(Items) + ",";
            _Out_ += ArrayToString(Heros) + ",";
            _Out_ += "{" + resources.ToString() + "},";
            _Out_ += "{" + Points.ToString() + "},";
        return _Out_;
    }

    /// <summary>
    /// Empty input returns true and leaves every field unchanged. A leading '{' marks the base
    /// section: the brace is dropped, the base parses a copy, and p is cut after the first "},".
    /// For example, p "{7},x," gives s "7},x,", n 1, and p "x,". If the base parse fails or no "},"
    /// exists, p keeps its brace.
    /// </summary>
    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
            // Each helper takes its value off the front of p. The first failure returns false, and
            // fields parsed before it stay overwritten.
            if(!ParseArray(ref p,out DailyActivity))
                return false;
            if(!ParseArray(ref p,out Items))
                return false;
            if(!ParseArray(ref p,out Heros))
                return false;
            if(!ParseProtocol(ref p,out resources))
                return false;
            if(!ParseProtocol(ref p,out Points))
                return false;
        return true;
    }

};

/// <summary>
/// Carries only an int array. After the base members, its binary layout matches the first field of
/// M2C_GetDailyActivityAward.
/// </summary>
public class M2C_UpdataDailyActivity : ProtocolBase
{
    
    public int[] DailyActivity = new int[0] ;
    
    public M2C_UpdataDailyActivity()
    {
        ID = ProtocolID.M2C_UpdataDailyActivity;
    }

    public static M2C_UpdataDailyActivity Load(byte[] UnpackData)
    {
        M2C_UpdataDailyActivity value = new M2C_UpdataDailyActivity();
        value.Unpack(UnpackData);
        return value;
    }

    public static M2C_UpdataDailyActivity Load(string p)
    {
        M2C_UpdataDailyActivity value = new M2C_UpdataDailyActivity();
        value.Parse(p);
        return value;
    }

    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        // Because this class has one field, the packed body is just the base members followed by
        // one int array.
        PackMembers(ref _BP);
        Data = _BP.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
        base.PackMembers(ref packer);
            packer.PackArray(DailyActivity);
    }

    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        UnpackMembers(
            ref _BP);
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
        // Reads the single array with the 32-bit element reader that matches PackArray over an
        // int[].
        DailyActivity = Unpacker.GetArray_int32();
    }

    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
            // Text form is the optional braced base part followed by one array and a comma.
            _Out_ += ArrayToString(DailyActivity) + ",";
        return _Out_;
    }

    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
            // The single field is parsed after any braced base section has been skipped.
            if(!ParseArray(ref p,out DailyActivity))
                return false;
        return true;
    }

};

/// <summary>
/// Battle outcome message: four 32-bit scalars and one 64-bit scalar, a nested friend record, drop
/// arrays, nested resources, three uint arrays, and two nested point records.
/// </summary>
public class M2C_BattleResult : ProtocolBase
{
    
    /// <summary>
    /// Unsigned 32-bit; it is written with Pack_uint32 and must be read with Get_uint32 to keep the
    /// offsets aligned.
    /// </summary>
    public UInt32	point ;
    
    public int	nTeam ;
    
    public int	money ;
    
    public int	exp	;
    
    /// <summary>
    /// 64-bit value, packed with Pack_int64; a reader using a 32-bit getter here would shift every
    /// later field.
    /// </summary>
    public long	FreePoint ;
    
    public M2C_DB_FRIEND_DATA Friend = new M2C_DB_FRIEND_DATA() ;
    
    /// <summary>
    /// drop_heros holds 64-bit values and drop_items holds 32-bit values, and their element readers
    /// differ accordingly.
    /// </summary>
    public long[] drop_heros = new long[0];
    
    public int[] drop_items = new int[0];
    
    /// <summary>
    /// Has no initializer, so it is null until UnpackMembers or DefaultParse assigns it, unlike
    /// Friend and LimitPointData, which start as empty instances.
    /// </summary>
    public M2C_Resources resources	;
    
    public UInt32[] uPec = new UInt32[0] ;
    
    public UInt32[] map = new UInt32[0];

    public UInt32[] mapN = new UInt32[0];
    
    public UInt32[] mapH = new UInt32[0];
    
    /// <summary>
    /// Also declared without an initializer, so it stays null until unpacked or parsed.
    /// </summary>
    public DB_POINT_RECORD point_record;
    public DB_LIMITPOINT_DATA LimitPointData = new DB_LIMITPOINT_DATA();
    public M2C_BattleResult()
    {
        ID = ProtocolID.M2C_BattleResult;
    }

    public static M2C_BattleResult Load(byte[] UnpackData)
    {
        M2C_BattleResult value = new M2C_BattleResult();
        value.Unpack(UnpackData);
        return value;
    }

    public static M2C_BattleResult Load(string p)
    {
        M2C_BattleResult value = new M2C_BattleResult();
        value.Parse(p);
        return value;
    }

    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        PackMembers(ref _BP);
        Data = _BP.GetBuffer();
    }

    /// <summary>
    /// Wire order differs from declaration order: uPec is written before resources. UnpackMembers,
    /// DefaultToString and DefaultParse all follow this packed order, not the declaration order.
    /// </summary>
    public override void PackMembers(ref BinaryPacker packer)
    {
        base.PackMembers(ref packer);
            packer.Pack_uint32(point);
            packer.Pack_int32(nTeam);
            packer.Pack_int32(money);
            packer.Pack_int32(exp);
            packer.Pack_int64(FreePoint);
            packer.PackProtocolBase(Friend);
            packer.PackArray(drop_heros);
            packer.PackArray(drop_items);
            packer.PackArray(uPec);
            packer.PackProtocolBase(resources);
            packer.PackArray(map);
			// mapN and mapH follow map directly, each as its own length-prefixed array read by
			// GetArray_uint32.
			packer.PackArray(mapN);
			packer.PackArray(mapH);
            packer.PackProtocolBase(point_record);
            packer.PackProtocolBase(LimitPointData);
    }

    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        UnpackMembers(
            ref _BP);
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
        // Reads start right after the base members, in the same sequence PackMembers used, with
        // each getter's width matching its packer.
        point = Unpacker.Get_uint32();
        nTeam = Unpacker.Get_int32();
        money = Unpacker.Get_int32();
        exp = Unpacker.Get_int32();
        FreePoint = Unpacker.Get_int64();
        Friend = Unpacker.GetProtocolBase<M2C_DB_FRIEND_DATA>();
        drop_heros = Unpacker.GetArray_int64();
        drop_items = Unpacker.GetArray_int32();
        uPec = Unpacker.GetArray_uint32();
        resources = Unpacker.GetProtocolBase<M2C_Resources>();
        map = Unpacker.GetArray_uint32();
		mapN = Unpacker.GetArray_uint32();
		mapH = Unpacker.GetArray_uint32();
        point_record = Unpacker.GetProtocolBase<DB_POINT_RECORD>();
        LimitPointData = Unpacker.GetProtocolBase<DB_LIMITPOINT_DATA>();
    }

    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
            // Numbers are printed as lowercase hex with no prefix. For example, point 255 gives
            // "ff," and nTeam 10 gives "a,". A negative int such as -1 prints as "ffffffff", and a
            // long -1 prints as sixteen f digits.
            _Out_ += point.ToString("x") + ",";
            _Out_ += nTeam.ToString("x") + ",";
            _Out_ += money.ToString("x") + ",";
            _Out_ += exp.ToString("x") + ",";
            _Out_ += FreePoint.ToString("x") + ",";
            _Out_ += "{" + Friend.ToString() + "},";
            _Out_ += ArrayToString(drop_heros) + ",";
            _Out_ += ArrayToString(drop_items) + ",";
            _Out_ += ArrayToString(uPec) + ",";
            // Nested records print through their own ToString inside braces, so a record's text
            // can itself contain commas and braces.
            _Out_ += "{" + resources.ToString() + "},";
            _Out_ += ArrayToString(map) + ",";
			_Out_ += ArrayToString(mapN) + ",";
			_Out_ += ArrayToString(mapH) + ",";
			_Out_ += "{" + point_record.ToString() + "},";
            _Out_ += "{" + LimitPointData.ToString() + "},";
        return _Out_;
    }

    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
        // Scalars use ref helpers and arrays and nested records use out helpers, in the same
        // sequence DefaultToString writes them.
        if(!ParseUInt(ref p,ref point))
            return false;
        if(!ParseInt(ref p,ref nTeam))
            return false;
        if(!ParseInt(ref p,ref money))
            return false;
        if(!ParseInt(ref p,ref exp))
            return false;
        if(!ParseLong(ref p,ref FreePoint))
            return false;
        if(!ParseProtocol(ref p,out Friend))
            return false;
        if(!ParseArray(ref p,out drop_heros))
            return false;
        if(!ParseArray(ref p,out drop_items))
            return false;
        if(!ParseArray(ref p,out uPec))
            return false;
        if(!ParseProtocol(ref p,out resources))
            return false;
        if(!ParseArray(ref p,out map))
            return false;
		if(!ParseArray(ref p, out mapN))
			return false;
		if(!ParseArray(ref p, out mapH))
			return false;
        if(!ParseProtocol(ref p,out point_record))
            return false;
        if(!ParseProtocol(ref p,out LimitPointData))
            return false;
        return true;
    }

};
/// <summary>
/// Carries only the ID and the base members. Its type is its whole content, so with packID true the
/// packed body adds nothing past the base members.
/// </summary>
public class M2C_BattleFinish : ProtocolBase
{
    public M2C_BattleFinish()
    {
        ID = ProtocolID.M2C_BattleFinish;
    }

    public static M2C_BattleFinish Load(byte[] UnpackData)
    {
        M2C_BattleFinish value = new M2C_BattleFinish();
        value.Unpack(UnpackData);
        return value;
    }

    public static M2C_BattleFinish Load(string p)
    {
        M2C_BattleFinish value = new M2C_BattleFinish();
        value.Parse(p);
        return value;
    }

    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        PackMembers(ref _BP);
        Data = _BP.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
        // Nothing beyond the base members is written.
        base.PackMembers(ref packer);
    }

    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        UnpackMembers(
            ref _BP);
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
    }

    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
        // With an empty base text, the result is an empty string.
        return _Out_;
    }

    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
        // Returns true on every path, because after any braced base section there is nothing of
        // its own to read.
        return true;
    }

};
/// <summary>
/// Record with a 64-bit id, three DateTime values, three strings, a uint uPic and an int sort key.
/// IsMainBulletun derives a flag from pUrl.
/// </summary>
public class DB_GOVERNMENT_DATA : ProtocolBase
{
    
    public long id	;
    
    /// <summary>
    /// DateTime fields default to DateTime.MinValue until unpacked or parsed.
    /// </summary>
    public DateTime date = DateTime.MinValue;
    
    public string title	= string.Empty;
    
    public string content	= string.Empty;
    
    public UInt32 uPic	;
    
    public DateTime	lStartTime = DateTime.MinValue ;
    
    public DateTime	lEndTime = DateTime.MinValue ;
    
    public string pUrl	= string.Empty;
    
    public int sort	;
    
    public DB_GOVERNMENT_DATA()
    {
        ID = ProtocolID.DB_GOVERNMENT_DATA;
    }

    public static DB_GOVERNMENT_DATA Load(byte[] UnpackData)
    {
        DB_GOVERNMENT_DATA value = new DB_GOVERNMENT_DATA();
        value.Unpack(UnpackData);
        return value;
    }

    public static DB_GOVERNMENT_DATA Load(string p)
    {
        DB_GOVERNMENT_DATA value = new DB_GOVERNMENT_DATA();
        value.Parse(p);
        return value;
    }

    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        PackMembers(ref _BP);
        Data = _BP.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
        base.PackMembers(ref packer);
            packer.Pack_int64(id);
            // Dates travel through Pack_datetime and Get_datetime as a pair; their encoding is set
            // by the packer and unpacker, not here.
            packer.Pack_datetime(date);
            packer.Pack_string(title);
            packer.Pack_string(content);
            packer.Pack_uint32(uPic);
            packer.Pack_datetime(lStartTime);
            packer.Pack_datetime(lEndTime);
            packer.Pack_string(pUrl);
            packer.Pack_int32(sort);
    }

    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        UnpackMembers(
            ref _BP);
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
        id = Unpacker.Get_int64();
        date = Unpacker.Get_datetime();
        title = Unpacker.Get_string();
        content = Unpacker.Get_string();
        uPic = Unpacker.Get_uint32();
        lStartTime = Unpacker.Get_datetime();
        lEndTime = Unpacker.Get_datetime();
        pUrl = Unpacker.Get_string();
        sort = Unpacker.Get_int32();
    }

    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
            _Out_ += id.ToString("x") + ",";
            // The custom format keeps seconds and drops fractions. In .NET, '/' and ':' in a
            // custom format are replaced by the current culture's date and time separators, so the
            // text can vary by culture.
            _Out_ += date.ToString("yyyy/MM/dd HH:mm:ss")+ ",";
            // Strings are appended as they are, with no braces or escaping around them.
            _Out_ += title + ",";
            _Out_ += content + ",";
            _Out_ += uPic.ToString("x") + ",";
            _Out_ += lStartTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            _Out_ += lEndTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            _Out_ += pUrl + ",";
            _Out_ += sort.ToString("x") + ",";
        return _Out_;
    }

    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
        if(!ParseLong(ref p,ref id))
            return false;
        // Times are read back with ParseTime in the same slots where DefaultToString wrote them.
        if(!ParseTime(ref p,ref date))
            return false;
        if(!ParseString(ref p,ref title))
            return false;
        if(!ParseString(ref p,ref content))
            return false;
        if(!ParseUInt(ref p,ref uPic))
            return false;
        if(!ParseTime(ref p,ref lStartTime))
            return false;
        if(!ParseTime(ref p,ref lEndTime))
            return false;
        if(!ParseString(ref p,ref pUrl))
            return false;
        if(!ParseInt(ref p,ref sort))
            return false;
        return true;
    }

    /// <summary>
    /// Exact, case-sensitive string equality with "MAINBULLETIN"; any other pUrl, including an
    /// empty one, gives false.
    /// </summary>
    public bool	IsMainBulletun { get { return pUrl == "MAINBULLETIN"; } }
};
/// <summary>
/// Client-to-server request holding one string, Password.
/// </summary>
public class C2M_ProduceContinueCode : ProtocolBase
{
    
    public string Password = string.Empty;
    
    public C2M_ProduceContinueCode()
    {
        ID = ProtocolID.C2M_ProduceContinueCode;
    }

    public static C2M_ProduceContinueCode Load(byte[] UnpackData)
    {
        C2M_ProduceContinueCode value = new C2M_ProduceContinueCode();
        value.Unpack(UnpackData);
        return value;
    }

    public static C2M_ProduceContinueCode Load(string p)
    {
        C2M_ProduceContinueCode value = new C2M_ProduceContinueCode();
        value.Parse(p);
        return value;
    }

    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        PackMembers(ref _BP);
        Data = _BP.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
        base.PackMembers(ref packer);
            // The only field, written as one string after the base members.
            packer.Pack_string(Password);
    }

    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        UnpackMembers(
            ref _BP);
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
        Password = Unpacker.Get_string();
    }

    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
            // The Password value is copied word for word into the text form.
            _Out_ += Password + ",";
        return _Out_;
    }

    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
        if(!ParseString(ref p,ref Password))
            return false;
        return true;
    }

};

/// <summary>
/// Reply carrying a single 64-bit DeadLine value.
/// </summary>
public class M2C_ProduceContinueCode : ProtocolBase
{
    
    /// <summary>
    /// new long() is 0, so an unfilled instance packs and prints a zero.
    /// </summary>
    public long DeadLine = new long();
    
    public M2C_ProduceContinueCode()
    {
        ID = ProtocolID.M2C_ProduceContinueCode;
    }

    public static M2C_ProduceContinueCode Load(byte[] UnpackData)
    {
        M2C_ProduceContinueCode value = new M2C_ProduceContinueCode();
        value.Unpack(UnpackData);
        return value;
    }

    public static M2C_ProduceContinueCode Load(string p)
    {
        M2C_ProduceContinueCode value = new M2C_ProduceContinueCode();
        value.Parse(p);
        return value;
    }

    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        PackMembers(ref _BP);
        Data = _BP.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
        base.PackMembers(ref packer);
            // Packed as 64 bits and read back with Get_int64 in UnpackMembers.
            packer.Pack_int64(DeadLine);
    }

    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        UnpackMembers(
            ref _BP);
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
        DeadLine = Unpacker.Get_int64();
    }

    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
            // Printed in hex, so a DeadLine of 4096 appears as "1000,".
            _Out_ += DeadLine.ToString("x") + ",";
        return _Out_;
    }

    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
        if(!ParseLong(ref p,ref DeadLine))
            return false;
        return true;
    }

};
/// <summary>
/// Request carrying two strings, ContinueID followed by Password.
/// </summary>
public class C2A_InputContinueCode : ProtocolBase
{
    
    public string ContinueID = string.Empty;
    
    public string Password = string.Empty;
    
    public C2A_InputContinueCode()
    {
        ID = ProtocolID.C2A_InputContinueCode;
    }

    public static C2A_InputContinueCode Load(byte[] UnpackData)
    {
        C2A_InputContinueCode value = new C2A_InputContinueCode();
        value.Unpack(UnpackData);
        return value;
    }

    public static C2A_InputContinueCode Load(string p)
    {
        C2A_InputContinueCode value = new C2A_InputContinueCode();
        value.Parse(p);
        return value;
    }

    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        PackMembers(ref _BP);
        Data = _BP.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
        base.PackMembers(ref packer);
            // Both fields are strings, so swapping their order here without also changing
            // UnpackMembers would silently swap the values on the other side instead of failing.
            packer.Pack_string(ContinueID);
            packer.Pack_string(Password);
    }

    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        UnpackMembers(
            ref _BP);
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
        ContinueID = Unpacker.Get_string();
        Password = Unpacker.Get_string();
    }

    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
            _Out_ += ContinueID + ",";
            _Out_ += Password + ",";
        return _Out_;
    }

    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
        // ContinueID is parsed before Password, matching the text order of DefaultToString.
        if(!ParseString(ref p,ref ContinueID))
            return false;
        if(!ParseString(ref p,ref Password))
            return false;
        return true;
    }

};
/// <summary>
/// Reply carrying Account and ContinueID strings.
/// </summary>
public class A2C_InputContinueCode : ProtocolBase
{
    /// <summary>
    /// Opcode equals the ID the constructor sets, so callers can compare an incoming ID with
    /// A2C_InputContinueCode.Opcode without making an instance. Only this class in the file
    /// declares one.
    /// </summary>
    public const ProtocolID Opcode = ProtocolID.A2C_InputContinueCode;
    
    public string Account = string.Empty;
    
    public string ContinueID = string.Empty;
    
    public A2C_InputContinueCode()
    {
        ID = ProtocolID.A2C_InputContinueCode;
    }

    public static A2C_InputContinueCode Load(byte[] UnpackData)
    {
        A2C_InputContinueCode value = new A2C_InputContinueCode();
        value.Unpack(UnpackData);
        return value;
    }

    public static A2C_InputContinueCode Load(string p)
    {
        A2C_InputContinueCode value = new A2C_InputContinueCode();
        value.Parse(p);
        return value;
    }

    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        PackMembers(ref _BP);
        Data = _BP.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
        base.PackMembers(ref packer);
            // Account goes before ContinueID, and UnpackMembers reads them in that order.
            packer.Pack_string(Account);
            packer.Pack_string(ContinueID);
    }

    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        UnpackMembers(
            ref _BP);
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
        Account = Unpacker.Get_string();
        ContinueID = Unpacker.Get_string();
    }

    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
            _Out_ += Account + ",";
            _Out_ += ContinueID + ",";
        return _Out_;
    }

    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
        // Strings are parsed in the order Account, then ContinueID.
        if(!ParseString(ref p,ref Account))
            return false;
        if(!ParseString(ref p,ref ContinueID))
            return false;
        return true;
    }

};
/// <summary>
/// Has the same two string fields and the same binary and text layout as A2C_InputContinueCode. The
/// ID is the only way to tell the two apart.
/// </summary>
public class C2A_CheckContinueCode : ProtocolBase
{
    
    public string Account = string.Empty;
    
    public string ContinueID = string.Empty;
    
    public C2A_CheckContinueCode()
    {
        ID = ProtocolID.C2A_CheckContinueCode;
    }

    public static C2A_CheckContinueCode Load(byte[] UnpackData)
    {
        C2A_CheckContinueCode value = new C2A_CheckContinueCode();
        value.Unpack(UnpackData);
        return value;
    }

    public static C2A_CheckContinueCode Load(string p)
    {
        C2A_CheckContinueCode value = new C2A_CheckContinueCode();
        value.Parse(p);
        return value;
    }

    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        PackMembers(ref _BP);
        Data = _BP.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
        base.PackMembers(ref packer);
            // Matches the field order of A2C_InputContinueCode, so the same bytes read correctly
            // as either class apart from the ID.
            packer.Pack_string(Account);
            packer.Pack_string(ContinueID);
    }

    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        UnpackMembers(
            ref _BP);
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
        Account = Unpacker.Get_string();
        ContinueID = Unpacker.Get_string();
    }

    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
            _Out_ += Account + ",";
            _Out_ += ContinueID + ",";
        return _Out_;
    }

    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
        if(!ParseString(ref p,ref Account))
            return false;
        if(!ParseString(ref p,ref ContinueID))
            return false;
        return true;
    }

};
/// <summary>
/// Reply with no fields of its own, like M2C_BattleFinish; its meaning lies entirely in its ID.
/// </summary>
public class A2C_CheckContinueCode : ProtocolBase
{
    public A2C_CheckContinueCode()
    {
        ID = ProtocolID.A2C_CheckContinueCode;
    }

    public static A2C_CheckContinueCode Load(byte[] UnpackData)
    {
        A2C_CheckContinueCode value = new A2C_CheckContinueCode();
        value.Unpack(UnpackData);
        return value;
    }

    public static A2C_CheckContinueCode Load(string p)
    {
        A2C_CheckContinueCode value = new A2C_CheckContinueCode();
        value.Parse(p);
        return value;
    }

    public override void DefaultPack(bool packID)
    {
        BinaryPacker _BP = new BinaryPacker();
        if(packID)
            _BP.PackU32((UInt32)ID);
        PackMembers(ref _BP);
        Data = _BP.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
        // Only the base members are written, so with packID false the buffer holds nothing
        // specific to this class.
        base.PackMembers(ref packer);
    }

    public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
    {
        BinaryUnpacker _BP = new BinaryUnpacker(UnpackData);
        if(unpackID)
            ID = (ProtocolID)_BP.GetU32();
        UnpackMembers(
            ref _BP);
        UnpackedIndex = _BP.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
        base.UnpackMembers(ref Unpacker);
    }

    public override string DefaultToString()
    {
        string _Out_ = base.DefaultToString();
        if(_Out_ != string.Empty)
            _Out_ = "{" + _Out_ + "},";
        return _Out_;
    }

    public override bool DefaultParse(ref string p)
    {
        if(p == string.Empty)
            return true;
        if(p[0] == '{')
        {
            string s = p.Substring(1);
            if(base.DefaultParse(ref s))
            {
                int n = s.IndexOf("},");
                if(n >= 0)
                    p = s.Substring(n + 2);
            }
        }
        // Reports success once any braced base section has been passed over, since no fields
        // follow.
        return true;
    }

};

};
