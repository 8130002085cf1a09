/*
 * Exercises JsonWriter and JsonParser directly: escapes, typed arrays, lists and dictionaries,
 * reading into classes, a sub type resolver and the signed byte form. Parse reads one value into
 * the requested type with no extra field dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using sytavel.ProcessBridge.Handler;
using sytavel.ProcessBridge.Json;
using Xunit;

namespace sytavel.Tests
{
    public class JsonTests
    {
        private static Object Parse(String json, Type type)
        {
            return new JsonParser(new StringReader(json), null, new JsonTypeResolver()).ParseValue(type);
        }

        [Fact]
        public void EscapesSurviveTheWriterAndTheParser()
        {
            String text = "quote \" backslash \\ tab \t line \n bell \a ä €";
            String json = JsonWriter.ToJson(text);
            Assert.DoesNotContain("\n", json);
            Assert.Equal(text, Parse(json, typeof(String)));
            Assert.Equal("\b\f\r/A", Parse("\"\\b\\f\\r\\/\\u0041\"", typeof(String)));
        }

        [Fact]
        public void ArraysAndMapsGoIntoTypedTargets()
        {
            Assert.Equal(new[] { "a", null }, Parse("[\"a\", null]", typeof(String[])));
            Assert.Equal(new List<String> { "x" }, Parse(" [ \"x\" ] ", typeof(List<String>)));
            Assert.Equal(new Dictionary<String, String> { { "k", "v" } }, Parse("{\"k\" : \"v\"}", typeof(IDictionary<String, String>)));
            // With Object as the target, 1 comes back as a long and -2.5e0 as a double. {} and []
            // come back as an empty Dictionary<String, Object> and an empty List<Object>.
            Assert.Equal(new List<Object> { 1L, -2.5, true, null, new Dictionary<String, Object>(), new List<Object>() }, Parse("[1,-2.5e0,true,null,{},[]]", typeof(Object)));
            Assert.Equal("{\"k\":\"v\"}", JsonWriter.ToJson(new Dictionary<String, String> { { "k", "v" } }));
            Assert.Equal("[\"a\",null,3,false]", JsonWriter.ToJson(new Object[] { "a", null, 3, false }));
        }

        [Fact]
        public void AnObjectGoesIntoItsClassAndAFieldThatItLacksFails()
        {
            // RefObject's only field is private. The parser sets it, and the writer, which reads
            // non-public fields, writes it back.
            Object reference = Parse("{\"id\":3}", typeof(RefObject));
            Assert.Equal("{\"id\":3}", JsonWriter.ToJson(reference));
            // "name" is not a field of RefObject, so its value is kept as text, and the read is
            // expected to fail with a message naming that key.
            JsonException error = Assert.Throws<JsonException>(() => Parse("{\"id\":3,\"name\":{\"a\":[1]}}", typeof(RefObject)));
            Assert.Contains("'name'", error.Message);
            Assert.Throws<JsonException>(() => Parse("{\"id\" 3}", typeof(RefObject)));
        }

        [Fact]
        public void ASubTypeResolverPicksTheClassAndGetsItsExtraFields()
        {
            // radius is not a field of Shape, so it is kept as extra text. Shape picks Circle from
            // kind, and radius is expected to end up as an int array.
            Circle circle = Assert.IsType<Circle>(Parse("{\"kind\":\"circle\",\"radius\":[2, 3]}", typeof(Shape)));
            Assert.Equal("circle", circle.kind);
            Assert.Equal(new[] { 2, 3 }, circle.radius);
        }

        [Fact]
        public void BytesTravelSigned()
        {
            Assert.Equal("[0,127,-128,-1]", JsonWriter.ToJson(new byte[] { 0, 127, 128, 255 }));
            // Each number is read as a long and converted to sbyte.
            Assert.Equal(new sbyte[] { 0, 127, -128, -1 }, Parse("[0,127,-128,-1]", typeof(sbyte[])));
        }

#pragma warning disable 0649 // set by the JSON parser
        internal class Shape : JsonSubTypeResolver
        {
            internal String kind;

            public Type getTypeFor(IDictionary<string, object> fieldValues, Dictionary<string, object> extraFieldValues)
            {
                return "circle".Equals(fieldValues["kind"]) ? typeof(Circle) : typeof(Shape);
            }
        }

        internal class Circle : Shape
        {
            internal int[] radius;
        }
#pragma warning restore 0649
    }
}
