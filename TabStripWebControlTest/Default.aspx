<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <title>TabStrip samples</title>
</head>
<body>
    <h1>TabStrip samples</h1>
    <ul>
        <li><a href="ApiDrivenSample/ApiDrivenSample1.aspx">Tabs added in code</a></li>
        <li><a href="PostBackSample/PostBackSample1.aspx">Tabs that post back</a></li>
        <li><a href="MasterPageSample/MasterPageSample1.aspx">Tabs in a master page</a></li>
        <li><a href="SearchEngineFriendlySample/Option1.aspx">Tabs that are plain links</a></li>
    </ul>
</body>
</html>
