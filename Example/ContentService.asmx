<%@ WebService Language="C#" CodeBehind="ContentService.asmx.cs" Class="Example.ContentService" %>
