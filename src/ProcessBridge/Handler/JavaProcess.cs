using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using sytavel.ProcessBridge.Json;

namespace sytavel.ProcessBridge.Handler
{
    /// <summary>
    /// The one Java process of the program, started as <see cref="ProcessConfig"/> says at the first call. Each call
    /// is one JSON line to its stdin, each answer one JSON line from its stdout, in the order of the calls.
    /// </summary>
    internal static class JavaProcess
    {
        private static readonly Object sync = new Object();

        private static readonly JsonTypeResolver typeResolver = new JsonTypeResolver();

        /// <summary>
        /// The calls that wait for their answer line, in the order that they were sent.
        /// </summary>
        private static readonly Queue<Action<String>> waiting = new Queue<Action<String>>();

        private static StreamWriter input;

        /// <summary>
        /// Set once the process can take no more calls; waiting and later calls fail with it.
        /// </summary>
        private static ProcessException failure;

        private static int lastId;

        internal static Task<T> Call<T>(String className, String method, Object[] args)
        {
            TaskCompletionSource<T> answer = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (sync)
            {
                int id = ++lastId;
                try
                {
                    if (input == null && failure == null)
                    {
                        Start();
                    }
                    if (failure == null)
                    {
                        input.WriteLine(JsonWriter.ToJson(new Request(id, className, method, args)));
                        input.Flush();
                        waiting.Enqueue(line => Complete(answer, id, line));
                    }
                }
                catch (Exception e) when (e is IOException || e is Win32Exception)
                {
                    failure = new ProcessException("The Java process can't be reached: " + e.Message, 0);
                }
                if (failure != null)
                {
                    answer.SetException(failure);
                }
            }
            return answer.Task;
        }

        private static void Start()
        {
            Process process = new Process();
            process.StartInfo = new ProcessStartInfo("java", ProcessConfig.ProcessArguments)
            {
                WorkingDirectory = ProcessConfig.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8
            };
            process.OutputDataReceived += (sender, e) => Receive(e.Data);
            // Each line goes to the console that is set at that time, and is dropped where there is none.
            process.ErrorDataReceived += (sender, e) =>
            {
                if (e.Data != null)
                {
                    ProcessConfig.ProcessConsole?.WriteLine(e.Data);
                }
            };
            process.Start();
            input = new StreamWriter(process.StandardInput.BaseStream, new UTF8Encoding(false));
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        /// <param name="line">The next answer line, or null when the process has ended</param>
        private static void Receive(String line)
        {
            List<Action<String>> answered = new List<Action<String>>();
            lock (sync)
            {
                if (line == null)
                {
                    failure = failure ?? new ProcessException("The Java process has ended.", 0);
                    answered.AddRange(waiting);
                    waiting.Clear();
                }
                else if (waiting.Count > 0)
                {
                    answered.Add(waiting.Dequeue());
                }
            }
            foreach (Action<String> call in answered)
            {
                call(line);
            }
        }

        private static void Complete<T>(TaskCompletionSource<T> source, int id, String line)
        {
            try
            {
                if (line == null)
                {
                    throw failure;
                }
                Answer<T> answer = (Answer<T>)new JsonParser(new StringReader(line), null, typeResolver).ParseValue(typeof(Answer<T>));
                if (answer.id != id)
                {
                    throw new ProcessException("The answer " + answer.id + " came for the call " + id + ".", 0);
                }
                if (answer.error != null)
                {
                    throw new ProcessException(answer.error, answer.code);
                }
                source.SetResult(answer.result);
            }
            catch (Exception e)
            {
                source.SetException(e);
            }
        }

        /// <summary>
        /// A call as it is written: a static Java method gets all args, an instance method is called on args[0].
        /// </summary>
        private class Request
        {
            private readonly int id;
            private readonly String @class;
            private readonly String method;
            private readonly Object[] args;

            internal Request(int id, String className, String method, Object[] args)
            {
                this.id = id;
                this.@class = className;
                this.method = method;
                this.args = args;
            }
        }

        /// <summary>
        /// An answer as it is read: the result, or an error with its code.
        /// </summary>
        private class Answer<T>
        {
#pragma warning disable 0649 // set by the JSON parser
            internal int id;
            internal T result;
            internal String error;
            internal int code;
#pragma warning restore 0649
        }
    }
}
