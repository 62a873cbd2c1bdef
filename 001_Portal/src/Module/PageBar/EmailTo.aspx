<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Module.PageBar.EmailTo" %>
