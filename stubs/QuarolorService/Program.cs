// Stand-in for the event service the app calls: starts it (default http://127.0.0.1:5080, or --urls).
QuarolorService.QuarolorServer.Create(args).Run();
