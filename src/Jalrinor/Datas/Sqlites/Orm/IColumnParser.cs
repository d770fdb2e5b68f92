namespace Jalrinor.Datas.Sqlites.Orm
{
    /// <summary>
    /// A value saved in one text column: ToString writes it, FromString reads it back.
    /// </summary>
    public interface IColumnParser
    {
        void FromString(string str);
    }
}
