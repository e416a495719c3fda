using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using GameUtils;

public class Enums
{
    /// <summary>
    /// Type safe enum implementations should provide a 'name' field containing
    /// a human readable value. This method uses reflection to set that value
    /// using the enc field's name. This allows us to create type-safe enums
    /// that don't suffer the annoyance of having to specify the name in two
    /// places.
    /// </summary>
    static public void InitNames<T>( string fieldName = "name" )
    {
        // Only public static fields whose type is exactly T are touched. Each must already hold an
        // instance, and that instance needs a public field named fieldName, or the calls below
        // throw.
        Type enumType = typeof( T );

        FieldInfo[] staticFields = enumType.GetFields( BindingFlags.Public | BindingFlags.Static );

        foreach( FieldInfo fi in staticFields )
        {
            if( fi.FieldType == enumType )
            {
                object value = fi.GetValue( null );
                FieldInfo nameField = value.GetType().GetField( fieldName );
                nameField.SetValue( value, fi.Name );
            }
        }
    }

    /**
     * Type safe enum implementations should provide a 'ordinal' field containing
     * a number to imply an sequence. This method uses reflection to set that value
     * using the enm field's create order.
     **/
    static public void InitOrdinals<T>( string fieldName = "ordinal", int ordinal = 0 )
    {
        Type enumType = typeof( T );

        FieldInfo[] staticFields = enumType.GetFields( BindingFlags.Public | BindingFlags.Static );

        foreach( var fi in staticFields )
        {
            if( fi.FieldType == enumType )
            {
                object value = fi.GetValue( null );
                FieldInfo nameField = value.GetType().GetField( fieldName );
                nameField.SetValue( value, ordinal++ );
            }
        }
    }

    /// <summary>
    /// Appends without clearing, so a second call adds every value again.
    /// </summary>
    static public void InitValues<T>( List<T> values )
    {
        Type enumType = typeof( T );
        Type valuesType = values.GetType();

        MethodInfo add = valuesType.GetMethod( "Add", new Type[] { enumType } );
        FieldInfo[] staticFields = enumType.GetFields( BindingFlags.Public | BindingFlags.Static );
        foreach (FieldInfo fi in staticFields)
        {
            if( fi.FieldType == enumType )
            {
                add.Invoke( values, new object[] { fi.GetValue( null ) } );
            }
        }
    }

    /// <summary>
    /// Each key comes from the value's keyFieldName field. Add throws on a repeated key, so keys
    /// must be distinct and not already in the dictionary.
    /// </summary>
    static public void InitValues<T, TK>( Dictionary<TK, T> values, string keyFieldName = "enm" )
    {
        Type enumType = typeof(T);
        Type dictionaryType = values.GetType();

        FieldInfo keyField = enumType.GetField(keyFieldName);
        MethodInfo add = dictionaryType.GetMethod( "Add", new Type[] { keyField.FieldType, enumType } );

        FieldInfo[] staticFields = enumType.GetFields( BindingFlags.Public | BindingFlags.Static );

        foreach( var fi in staticFields )
        {
            if( fi.FieldType == enumType )
            {
                object item = fi.GetValue( null );
                object key = keyField.GetValue( item );

                add.Invoke( values, new object[] { key, item } );
            }
        }
    }
}
