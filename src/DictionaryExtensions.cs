using System.Collections.Generic;

public static class DictionaryExtensions
{
    /// <summary>
    /// The first key holding the given value, or the key type's default when none does.
    /// </summary>
    public static TKey FindKey<TKey, TValue>( this Dictionary<TKey, TValue> dictionary, TValue value )
    {
        foreach( KeyValuePair<TKey, TValue> pair in dictionary )
        {
            if( EqualityComparer<TValue>.Default.Equals( pair.Value, value ) )
            {
                return pair.Key;
            }
        }
        return default( TKey );
    }
}
