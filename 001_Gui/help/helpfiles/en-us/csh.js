// The help topics of the console's help ids (the HelpID of each screen); an id without its own
// page opens the default topic.
var cshDefaultTopic = "index.htm";
var cshTopics = {
    "2500": "index.htm"
};
